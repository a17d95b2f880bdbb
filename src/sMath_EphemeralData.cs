/*
 * Per-run flags and the loaded permanent data, which Init resets to defaults.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每一次退出程序就要清空的数据
/// </summary>
public struct sMath_EphemeralDATA
{
    public bool b_input; // 是否第一次安装2020 -1 -29
    public bool b_lastScene; //记录是否返回
    public bool b_buttonBackState;
    public bool b_DontDestroyOnLoad;
    public string lastname;
    public sMath_PerManentDATA permanentData;
    

    public void Init()
    {
        b_input = false;
        b_lastScene = false;
        b_buttonBackState = true;
        // True here lets the first sMath_AudioManager to wake become the persistent one.
        b_DontDestroyOnLoad = true;
        lastname = "sMath_Scene1.1.6";
        this.permanentData.b_BottomHalf = false;
        
    }


}
