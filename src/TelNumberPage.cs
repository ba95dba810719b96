/*
 * Dialog page with a dial button and a close button. It tracks its visibility in a static flag and
 * hooks the back key while active, so back acts like close.
 */
using UnityEngine;
public class TelNumberPage : UIPageBase
{
	public static bool isShowing;

	private GameObject telLabel;

	protected override bool OnBack()
	{
		this.onClickCloseButton(null);
		return true;
	}

	private void onClickCloseButton(GameObject button)
	{
		base.gameObject.SetActive(false);
	}

	private void onClickTelNumButton(GameObject button)
	{
		TelephoneControl.TelNumber();
	}

	private void OnDisable()
	{
		TelNumberPage.isShowing = false;
		base.unhookBackKey();
	}

	private void OnEnable()
	{
		TelNumberPage.isShowing = true;
		base.hookBackKey();
	}

	private void Start()
	{
		// Child paths must match the prefab; FindChild returns null otherwise and reading
		// .gameObject then throws.
		UIEventListener.Get(base.transform.FindChild("TelNumberBg/Button").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickTelNumButton);
		UIEventListener.Get(base.transform.FindChild("TelNumberBg/CloseButton").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickCloseButton);
		this.telLabel = base.transform.FindChild("TelNumberBg/Label").gameObject;
	}
}
