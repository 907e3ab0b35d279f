using UnityEngine;

/// <summary>
/// Data holder for a lab hint; the fields are read by other scripts.
/// </summary>
public class UILabHint : MonoBehaviour {
    public int LabNumber;
    /// <summary>
    /// 该物体是否使用脚本更新位置，如果使用，则UILABHINT脚本不对该物体进行位置更新
    /// 这2个脚本都相当强大，都可以控制物体位置，但如果同时对一个物体进行操作的话，必然会发生混乱，
    /// 因此需要加上这个判定
    /// </summary>
    public bool IsLockPos = false;

    /// <summary>
    /// 那个实验区的判定限制器
    /// </summary>
    public Transform cameraLimit;

    /// <summary>
    /// 加锁物体
    /// </summary>
    public GameObject thisLock;

    /// <summary>
    /// 该面板是否处于实验室的前方，该项影响HINT的深度
    /// </summary>
    public bool IsFrontOfLab = true;
}
