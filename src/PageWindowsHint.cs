/*
 * Hides its own GameObject 2.5 seconds after every activation through a delayed Invoke of
 * CancelWin.
 */
using UnityEngine;

public class PageWindowsHint : MonoBehaviour
{
	private GameObject win;

	private void Awake()
	{
		win = transform.gameObject;
	}
	
	private void OnEnable()
	{
		Invoke("CancelWin", 2.5f);
	}
	
	private void CancelWin()
	{
		win.SetActive(false);
	}
	
	private void Update()
	{
	}
}
