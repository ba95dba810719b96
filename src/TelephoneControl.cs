using UnityEngine;
public class TelephoneControl
{
	public static void TelNumber()
	{
	}
}
