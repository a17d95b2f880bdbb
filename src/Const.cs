/// <summary>
/// Values shared across the project. PACKAGE_NAME is this game's own Android package name, which
/// the side panel leaves out of its list of other apps.
/// </summary>
public class Const
{
    //单例模式
    private static Const _instance = null;
    public static Const Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Const();
            }
            return _instance;
        }
    }

    public readonly string PACKAGE_NAME = "com.studymath.sMath";
}
