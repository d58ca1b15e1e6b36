/*
 * Closes the hand when this trigger enters an object tagged Ball or TableEdge, unless the gesture
 * controller is in the Javelin state.
 */
using UnityEngine;

/// <summary>
/// 手势触发交互
/// </summary>

public class GestureTrigger : MonoBehaviour
{

    GestureController gestureController;
    // Use this for initialization
    void Start() {
        gestureController = GestureController.instance;
    }

    void OnTriggerEnter(Collider other) {
        // 条件检测
        if (gestureController.stateGesture == GestureController.StateGesture.Javelin) {
            return;
        }

        if (other.tag == "Ball") {
            gestureController.closeHand();
        } else if (other.tag == "TableEdge") {
            gestureController.closeHand();
        }
    }
}
