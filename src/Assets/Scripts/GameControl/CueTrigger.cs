/*
 * Tilts the parent cue a little every frame while adjustCue is set. When this trigger touches
 * anything not named "Trigger", it backs the tilt off, clears adjustCue and restarts a half-second
 * hold.
 */
using UnityEngine;

/// <summary>
/// 球杆角度调整
/// </summary>
public class CueTrigger : MonoBehaviour
{
    private float move = 0.3f;//角度调整增减值
    private float stayTrigger = 0.5f;//调整间隔

    void Update() {
        // Once stayTrigger drops below zero, nothing here resets it, so tilting repeats every
        // frame until OnTriggerStay refills it.
        if (stayTrigger >= 0)
            stayTrigger -= Time.deltaTime;
        else {
            if (GameFactory.GetInstance().adjustCue) {
                gameObject.transform.parent.rotation = Quaternion.Euler(new Vector3(gameObject.transform.rotation.eulerAngles.x, gameObject.transform.rotation.eulerAngles.y, gameObject.transform.rotation.eulerAngles.z + move));
                // 0.018 is the lift that OnTriggerStay applies, so when this exact value is seen
                // the parent drops back to the origin.
                if (gameObject.transform.parent.localPosition.y == 0.018f) {
                    gameObject.transform.parent.localPosition = Vector3.zero;
                }

            }
        }
    }

    private void OnTriggerStay(Collider collider) {
        if (!collider.gameObject.name.Equals("Trigger")) {
            stayTrigger = 0.5f;
            GameFactory.GetInstance().adjustCue = false;
            // At z of 345 or above only the angle is backed off by move; below that the parent is
            // also raised to y 0.018.
            if (gameObject.transform.parent.rotation.eulerAngles.z >= 345f) {
                gameObject.transform.parent.rotation = Quaternion.Euler(new Vector3(gameObject.transform.rotation.eulerAngles.x, gameObject.transform.rotation.eulerAngles.y, gameObject.transform.rotation.eulerAngles.z - move));
            }
            else {
                gameObject.transform.parent.localPosition = new Vector3(gameObject.transform.parent.localPosition.x, 0.018f, gameObject.transform.parent.localPosition.z);
                gameObject.transform.parent.rotation = Quaternion.Euler(new Vector3(gameObject.transform.rotation.eulerAngles.x, gameObject.transform.rotation.eulerAngles.y, gameObject.transform.rotation.eulerAngles.z - move));
            }
        }
    }
}
