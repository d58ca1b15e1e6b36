/*
 * Moves the camera in LateUpdate toward a "Camera" point on the cue while striking, tweening
 * position and rotation with iTween. The height grows with the cue's downward tilt. The offset x
 * and base height y are presets that DistanceJudgment can replace. SceneMove and CueMove switch
 * the tween times between 1 and 0.1 seconds.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{

    public float distanceAway; // 相机与球杆的距离
    public float distanceUp; // 相机比球杆高度
    public float smooth;

    private GameObject cue; // 跟随的GameObject球杆
    private Transform follow; // 跟随物体的坐标
    private Transform cueBall; // 主球坐标
    private RaycastHit hit;

    private float posTime = 1f;
    private float rotTime = 1f;

    private float x = -1.75f;
    private float y = 1.45f;

    // Use this for initialization
    void Start() {
        cueBall = GameFactory.GetInstance().ballDic[0].transform;
    }

    void LateUpdate() {
        if (GameFactory.GetInstance().gameUI.activeSelf || GameFactory.GetInstance().noviceCourse.activeSelf) {
            // && binds before ||, so Free mode passes even without cueInitBool or the game panels'
            // other conditions here.
            if (GameFactory.GetInstance().cueInitBool && GameFactory.GetInstance().playerType == PlayerType.Batter || GameFactory.GetInstance().playerType == PlayerType.Free) {
                if (GameFactory.GetInstance().cueObj.activeSelf) {
                    // While an iTween component is present, a tween is still running, so it is
                    // left alone.
                    if (gameObject.GetComponent<iTween>() == null) {
                        // 当此脚本没有跟随任何物体时
                        if (follow == null) {
                            follow = GameFactory.GetInstance().cueObj.transform.FindChild("Camera");
                        }

                        if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall) {//相机使用上帝视角进行选球

                        }
                        else if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall) {
                            follow.transform.localPosition = new Vector3(x, follow.transform.localPosition.y, follow.transform.localPosition.z);

                            float ro = 0;
                            if (GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").rotation.eulerAngles.z <= 180) {
                                ro = 0;
                            }
                            else {
                                // Angles above 180 become negative tilt, e.g. 350 gives -10.
                                ro = (GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").rotation.eulerAngles.z - 360);
                            }

                            // Tilt within 5 degrees counts as none, and beyond that only the
                            // excess is kept: -10 gives 5, so height = 1.45 + 0.05 = 1.5.
                            if (ro > -5)
                                ro = 0;
                            else
                                ro = Mathf.Abs(ro + 5f);

                            float height = y + ro * 0.01f;

                            iTween.MoveUpdate(gameObject, new Vector3(follow.position.x, height, follow.position.z), posTime);
                            // The pitch stays fixed at 16 degrees, and the yaw follows the cue's
                            // parent, offset by 270.
                            iTween.RotateUpdate(gameObject, new Vector3(16, follow.parent.localEulerAngles.y - 270, 0), rotTime);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 与主球距离判断
    /// </summary>
    void DistanceJudgment() {
        // Casts along the cue ball's aiming direction against the Ball layer. A hit 0.1 to 0.6
        // away selects the closer preset, no hit selects the closest one, and any other hit leaves
        // x and y unchanged.
        if (Physics.Raycast(cueBall.position, GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction, out hit, 1000, 1 << LayerMask.NameToLayer("Ball"))) {
            if (hit.distance <= 0.6f && hit.distance >= 0.1f) {
                x = -1.2f;
                y = 1.28f;
            }
        }
        else {
            x = -0.85f;
            y = 1.05f;
        }
    }

    public void SceneMove() {
        posTime = 1f;
        rotTime = 1f;
    }

    public void CueMove() {
        posTime = 0.1f;
        rotTime = 0.1f;
    }
}
