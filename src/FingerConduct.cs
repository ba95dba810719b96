/*
 * The finger that guides a new player step by step, on the page sibling "FingerConduct". A step
 * is a FingerConductType number; it is done once CloseConduct has been called for it, saved under
 * "FingerConduct" + step. ShowConduct shows the object with only the child named after the step
 * (e.g. "Page12Receive"), a finger placed at that step's button; Close hides it and keeps the
 * step shown, so a page may switch the object on again.
 */
using UnityEngine;

public class FingerConduct : MonoBehaviour
{
    public bool CheckConductIsShow(int step)
    {
        return !PlayerGameStatusSys.GetBool("FingerConduct" + step, false);
    }

    public void ShowConduct(FingerConductType type)
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(false);
        transform.FindChild(type.ToString()).gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void CloseConduct(int step)
    {
        PlayerGameStatusSys.SetBool("FingerConduct" + step, true);
        PlayerGameStatusSys.Flush();
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
