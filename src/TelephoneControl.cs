/*
 * Opens the dialer with a tel: URI built from two config parts.
 */
using UnityEngine;
public class TelephoneControl
{
	public static void TelNumber()
	{
		Application.OpenURL("tel:" + Config.telNumber1 + Config.telNumber2);
	}
}
