/*
 * Builds the player's bike from the selected index: instantiates its prefab, destroys any previous
 * bike, attaches and resets MotorAI, and for save-me then moves it to the accident point.
 */
using UnityEngine;

public class MotorGen : MonoBehaviour {
    /// <summary>
    /// Static, so one bike is tracked across MotorGen instances and Clear can remove it.
    /// </summary>
    private static GameObject motoObj;
    private static int selectMoto;

    private MotorAI motorAI;

    void Awake()
    {
        ComponentFactory.Register(this);
    }

    public void Clear()
    {
        if (motoObj != null)
        {
            Destroy(motoObj);
            motoObj = null;
        }
    }

    /// <summary>
    /// 初始化生成摩托车
    /// </summary>
    public void GenerateMoto()
    {
        InitMoto();
    }

    /// <summary>
    /// 重生摩托车（用于搜救）
    /// </summary>
    public void GenerateMotorBySaveMe()
    {
        InitMoto();
        motorAI.ResetBySaveMe(selectMoto);
    }

    /// <summary>
    /// 初始化摩托车
    /// </summary>
    void InitMoto()
    {
        string objString = string.Empty;
        string pathString = string.Empty;
        // Index 0 gives "Moto1" and path "Moto_V2/moto01"; Enum.Parse throws if no
        // OrignalObjectName member matches.
        selectMoto = GameConfig.Motos.CurrentIndex;
        objString =  "Moto" + (GameConfig.Motos.CurrentIndex + 1);
        pathString =  "Moto_V2/" + string.Format("moto{0:00}", GameConfig.Motos.CurrentIndex + 1);
        OrignalObjectName name = (OrignalObjectName)System.Enum.Parse(typeof(OrignalObjectName), objString);
        Clear();
        motoObj = Instantiate(Resource.GetGameObject(pathString, name)) as GameObject;
        motoObj.GetComponent<PropsControl>().enabled = false;
        motorAI = motoObj.AddComponent<MotorAI>();
        // Reset sets speeds and position; GenerateMotorBySaveMe later overrides the position.
        motorAI.Reset(selectMoto);//摩托车数据
        ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();

        GameObject shadow = motoObj.transform.FindChild("shadow").gameObject;
        shadow.SetActive(true);
        shadow.transform.position += new Vector3(0, 0.1f, 0);
    }


}
