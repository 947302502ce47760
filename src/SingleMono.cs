using UnityEngine;

/// <summary>
/// 单例; 继承 MonoBehaviour 的类;
/// </summary>
/// <typeparam name="T">获得单例的类型</typeparam>
public abstract class SingleMono<T> : MonoBehaviour
    where T : SingleMono<T>
{
    /// <summary>
    /// 查找该类是否已经存在;
    /// </summary>
    private static T instance;

    /// <summary>
    /// 单例;
    /// </summary>
    public static T Instance
    {
        get
        {
            // Lazily creates a new GameObject holding T when none exists yet, so reading Instance
            // never yields null, though the new object has none of the scene's serialized fields.
            if (instance == null)
            {
                GameObject temp_go = new GameObject(typeof(T).ToString());
                instance = temp_go.AddComponent<T>();
            }
            return instance;
        }
    }

    /// <summary>
    /// 用于子类继承，判断单例是否已经存在;
    /// </summary>
    /// <returns>
    /// if false;该单例已经存在;
    /// if true; 创建了该次单例;
    /// </returns>
    protected bool Awake()
    {
        // The first instance to wake claims the slot; any later copy is disabled and its whole
        // GameObject destroyed, and false tells subclasses to skip their own setup.
        if (instance == null)
        {
            instance = (T)this;

        }
        else if (instance != this)
        {
            Debug.Log(
                string.Format("删除不唯一的单例在:{0}<{1}>",
                gameObject.name,
                GetType().ToString()));
            this.enabled = false;
            Destroy(gameObject);
            return false;
        }
        return true;
    }

}
/// <summary>
/// 单例;继承 MonoBehaviour 的类; 
/// 单例所在物体的根物体;设置为;切换场景时不被销毁;
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingleMonoDontDestroyOnLoad<T> : SingleMono<T>
    where T : SingleMonoDontDestroyOnLoad<T>
{
    /// <summary>
    /// 执行一次, 道具的根物体;切换场景时不被销毁;读单例
    /// </summary>
    protected void Awake()
    {
        // Only the surviving instance marks its root object as persistent, so duplicates never
        // reach DontDestroyOnLoad.
        if (base.Awake())
        {
            DontDestroyOnLoad(
            gameObject.transform.root
            .gameObject);
        }
    }
}
