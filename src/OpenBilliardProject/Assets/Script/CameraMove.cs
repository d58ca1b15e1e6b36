/*
 * Orbits this camera object around the table in response to horizontal mouse drags, on a track of
 * four straight sides joined by four quarter-turn corners. Update turns the frame-to-frame change
 * in pointer x into a signed amount and passes it to moveToLeft or moveToRight. Those methods pick
 * a segment from the current yaw, then either slide along a side or turn through a corner, and
 * snap onto the next segment at each end. The only state kept between frames is the previous
 * pointer x, where 0 means no sample. Pitch stays at 20 degrees and roll at 0 while the camera
 * moves along the track.
 */
using UnityEngine;
public class CameraMove : MonoBehaviour {

    /// <summary>
    /// Pointer x for the current frame, read only while the left button is held.
    /// </summary>
    float mouseDown;
    /// <summary>
    /// Pointer x from the previous sample of the current drag, with 0 meaning none yet. The first
    /// frame of a drag only seeds it, and a release, a UI hit or a cleared watchBool starts a fresh
    /// drag.
    /// </summary>
    float monseDownBefore;
    float mouseUp;
    /// <summary>
    /// Reused by Update for the UI-camera raycast that detects presses over interface elements.
    /// </summary>
    RaycastHit objhit = new RaycastHit();
    Ray _ray;
    /// <summary>
    /// Pixels of drag per world unit of travel along a straight side: a 20-pixel drag moves the
    /// camera 0.2 units.
    /// </summary>
    float multiple = 100;
    /// <summary>
    /// Pixels of drag per degree of yaw in a corner: a 20-pixel drag turns the camera 5 degrees.
    /// </summary>
    float angularMultiple = 4;
    /// <summary>
    /// World units of x per degree of corner yaw: 90 × 0.01222 ≈ 1.1. That is the gap between a
    /// long-side end at x = ±2.2 and a short-side end at x = ±1.1, so a quarter turn lands at the
    /// next side.
    /// </summary>
    float angularX = 0.01222f;
    /// <summary>
    /// The same per-degree rate for z, covering the 1.1 gap between z = ±0.5 and z = ±1.6.
    /// </summary>
    float angularZ = 0.01222f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
            // Casts a ray from the UI camera. Layer 5 is Unity's built-in UI layer, so a press on
            // an interface element clears the drag and leaves the camera where it is.
            _ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(_ray, out objhit)){
            if (objhit.collider.gameObject.layer == 5)
            {
                monseDownBefore = 0;
                return;
            }
        }
        // The camera moves only while the game model's watchBool is set. Otherwise the drag is
        // cleared too.
        if (!GameFactory.GetInstance().gamePlayModel.watchBool)
        {
            monseDownBefore = 0;
            return;
        }

        if (Input.GetMouseButton(0))
        {
            mouseDown = Input.mousePosition.x;
            // An unchanged x does nothing, so a pointer that is held but still keeps its sample.
            if (mouseDown != monseDownBefore)
            {
                // A pointer exactly at x = 0 also counts as no sample and only re-seeds the drag.
                if (monseDownBefore == 0)
                {
                    monseDownBefore = mouseDown;
                }
                else
                {

                    // Worked example: previous 300 and current 320 give diff 20, so
                    // moveToLeft(-20) runs; current 280 gives diff -40, so moveToRight(40) runs.
                    // Both methods subtract the amount, so dragging right raises yaw and dragging
                    // left lowers it.
                    float diff = mouseDown - monseDownBefore;
                    if (diff < 0)
                    {
                        moveToRight(-diff);
                    }
                    else
                    {
                        moveToLeft(-diff);
                    }
                    // Advancing the sample each frame makes the motion incremental rather than
                    // measured from where the drag began.
                    monseDownBefore = mouseDown;

                }
            }
        }

		// Releasing the button clears both samples, so the next press starts a new drag.
		if (Input.GetMouseButtonUp (0)) {
            mouseDown = 0;
			monseDownBefore = 0;
		}
        
    }

	private void UIActive(GameObject obj){
	}
	/// <summary>
	/// Moves to horizontal.摆正视角
	/// </summary>
	private void moveToHorizontal(){
		// Picks a side by the sign of the main camera's x, with x ≤ 0 counting as the negative
		// side. This object is then tweened over one second to the middle of that long side (x
		// ±2.2, z 0), at yaw ±90 and roll Config.startLayRotZ.
		if (Camera.main.gameObject.transform.position.x <= 0) {
			iTween.MoveTo (gameObject,new Vector3(-2.2f,1.5f,0),1);
			iTween.RotateTo (gameObject,new Vector3(20,90,Config.startLayRotZ),1);

		} else {
			iTween.MoveTo (gameObject,new Vector3(2.2f,1.5f,0),1);
			iTween.RotateTo (gameObject,new Vector3(20,-90,Config.startLayRotZ),1);
		}
	}

	/// <summary>
	/// Tweens the main camera, not this object, to the Config start pose. The pose is mirrored in x
	/// and yaw when the camera is on the positive-x side.
	/// </summary>
	private void backPosition(){
		if (Camera.main.gameObject.transform.position.x <= 0) {
			iTween.MoveTo (Camera.main.gameObject,new Vector3(Config.startLayPosX,Config.startLayPosY,Config.startLayPosZ),1);
			iTween.RotateTo (Camera.main.gameObject,new Vector3(Config.startLayRotX,Config.startLayRotY,Config.startLayRotZ),1);
		} else {
			iTween.MoveTo (Camera.main.gameObject,new Vector3(-Config.startLayPosX,Config.startLayPosY,Config.startLayPosZ),1);
			iTween.RotateTo (Camera.main.gameObject,new Vector3(Config.startLayRotX,-Config.startLayRotY,Config.startLayRotZ),1);
		}
	}

    /// <summary>
    /// Gets a negative amount from Update and moves the camera in the direction of rising yaw: 90 →
    /// 180 → 270 → 0 → 90. A yaw of exactly 90, 180, 270 or 0 is a straight side, where only
    /// position changes. A yaw strictly between those is a corner, where yaw turns and position is
    /// recomputed from it.
    /// </summary>
    void moveToLeft(float diff)
    {
        if (gameObject.transform.rotation.eulerAngles.y == 90)
        {
            // The side moves only while z is within [-0.5, 0.5]. Outside that range the call does
            // nothing.
            if (gameObject.transform.position.z >= -0.5)
            {
                if (gameObject.transform.position.z <= 0.5)
                {
                    // Overshooting the end puts the camera just past it at yaw 91, so the next
                    // call takes the 90–180 corner branch.
                    if (gameObject.transform.position.z - diff/multiple > 0.5f)
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y,0.5f + angularZ);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 91, 0));
                    }
                    else
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - diff/multiple);
                    }
                }
            }

        }
        else if (gameObject.transform.rotation.eulerAngles.y > 90 && gameObject.transform.rotation.eulerAngles.y < 180)
        {
            // Yaw changes first and the position is derived from the new yaw. For example, yaw 135
            // gives x = -2.2 + 0.01222 × 45 ≈ -1.65 and z = 0.5 + 0.55 ≈ 1.05. Sliding and turning
            // keep the current y, while every snap sets y to 1.5.
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            gameObject.transform.position = new Vector3(-2.2f + angularX * (gameObject.transform.rotation.eulerAngles.y - 90), gameObject.transform.position.y, 0.5f + angularZ * (gameObject.transform.rotation.eulerAngles.y - 90));
            // When the turn reaches 180 the camera snaps to the start of the yaw-180 side at
            // (-1.1, 1.5, 1.6). A yaw of -180 is the same heading as 180.
            if (gameObject.transform.rotation.eulerAngles.y >= 180)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, -180, 0));
                gameObject.transform.position = new Vector3(-1.1f, 1.5f, 1.6f);
            }
            
        }
        else if (gameObject.transform.rotation.eulerAngles.y == 270)
        {

            if (gameObject.transform.position.z >= -0.5)
            {
                if (gameObject.transform.position.z <= 0.5)
                {
                    if (gameObject.transform.position.z + diff/multiple < -0.5f)
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.5f - angularZ);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 271, 0));
                    }
                    else
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + diff/multiple);
                    }
                }
            }
        }
        else if (gameObject.transform.rotation.eulerAngles.y > 270 && gameObject.transform.rotation.eulerAngles.y < 360)
        {
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            gameObject.transform.position = new Vector3(2.2f - angularX * (gameObject.transform.rotation.eulerAngles.y - 270), gameObject.transform.position.y, -0.5f - angularZ * (gameObject.transform.rotation.eulerAngles.y - 270));
            // Euler angles read back in [0, 360), so a turn past 360 comes out as a small angle.
            // The ≤ 90 test catches that wrap before snapping to yaw 0 at (1.1, 1.5, -1.6).
            if (gameObject.transform.rotation.eulerAngles.y >= 360 || gameObject.transform.rotation.eulerAngles.y <= 90)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20,0,0));
                gameObject.transform.position = new Vector3(1.1f, 1.5f, -1.6f);
            }
        }
        else if (gameObject.transform.rotation.eulerAngles.y == 0)
        {
            // The yaw-0 side runs along z = -1.6 with x in [-1.1, 1.1]. Here x falls, because the
            // amount is negative.
            if (gameObject.transform.position.x >= -1.1f)
            {
                if (gameObject.transform.position.x <= 1.1f)
                {
                    if (gameObject.transform.position.x + diff/multiple < -1.1f)
                    {
                        gameObject.transform.position = new Vector3(-1.1f - angularX, gameObject.transform.position.y, gameObject.transform.position.z);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 1, 0));
                    }
                    else
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x + diff/multiple, gameObject.transform.position.y, gameObject.transform.position.z);
                    }

                }
            }
        }
        else if (gameObject.transform.rotation.eulerAngles.y > 0 && gameObject.transform.rotation.eulerAngles.y < 90)
        {
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            // This gives (-1.1, -1.6) at yaw 0 and (-2.2, -0.5) at yaw 90. It joins the end of the
            // yaw-0 side to the start of the yaw-90 side.
            gameObject.transform.position = new Vector3(-1.1f - angularX * (gameObject.transform.rotation.eulerAngles.y), gameObject.transform.position.y, -1.6f + angularZ * (gameObject.transform.rotation.eulerAngles.y));
            if (gameObject.transform.rotation.eulerAngles.y >= 90)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20,90,0));
                gameObject.transform.position = new Vector3(-2.2f, 1.5f, -0.5f);
            }
            
        }
        else if (gameObject.transform.rotation.eulerAngles.y == 180)
        {
            if (gameObject.transform.position.x >= -1.1f)
            {
                if (gameObject.transform.position.x <= 1.1f)
                {
                    if (gameObject.transform.position.x - diff/multiple > 1.1f)
                    {
                        gameObject.transform.position = new Vector3(1.1f + angularX, gameObject.transform.position.y, gameObject.transform.position.z);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 181, 0));
                    }
                    else
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x - diff/multiple, gameObject.transform.position.y, gameObject.transform.position.z);
                    }

                }
            }

        }
        else if (gameObject.transform.rotation.eulerAngles.y > 180 && gameObject.transform.rotation.eulerAngles.y < 270)
        {
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            gameObject.transform.position = new Vector3(1.1f + angularX * (gameObject.transform.rotation.eulerAngles.y - 180), gameObject.transform.position.y, 1.6f - angularZ * (gameObject.transform.rotation.eulerAngles.y - 180));
            if (gameObject.transform.rotation.eulerAngles.y >= 270)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 270, 0));
                gameObject.transform.position = new Vector3(2.2f,1.5f,0.5f);
            }
        }

    }

	/// <summary>
	/// The mirror of moveToLeft for a positive amount: yaw falls, taking the camera 90 → 0 → 270 →
	/// 180 → 90. On overshoot a straight side puts the camera exactly at its end rather than past
	/// it. It then sets yaw one degree below the side's heading (89, 359, 269 or 179) to enter the
	/// next corner.
	/// </summary>
	void moveToRight(float diff){
        if (gameObject.transform.rotation.eulerAngles.y==90){
			if (gameObject.transform.position.z >=-0.5) {
                if (gameObject.transform.position.z <= 0.5) {
                    if (gameObject.transform.position.z - diff/multiple <= -0.5f) {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -0.5f);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 89, 0));
                    }
                    else {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,gameObject.transform.position.z - diff/multiple);
                    }
                }
			}

		}else if(gameObject.transform.rotation.eulerAngles.y>90 && gameObject.transform.rotation.eulerAngles.y<180){
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            // Uses the same corner formula as moveToLeft. As yaw falls toward 90 the position
            // returns toward (-2.2, 0.5).
            gameObject.transform.position = new Vector3(-2.2f + angularX * (gameObject.transform.rotation.eulerAngles.y-90), gameObject.transform.position.y,0.5f + angularZ * (gameObject.transform.rotation.eulerAngles.y-90));
            if (gameObject.transform.rotation.eulerAngles.y <= 90)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 90, 0));
                gameObject.transform.position = new Vector3(-2.2f, 1.5f, 0.5f);
            }
            
        }
        else if(gameObject.transform.rotation.eulerAngles.y==270){
			if (gameObject.transform.position.z >=-0.5) {
                if (gameObject.transform.position.z <= 0.5) {
                    if (gameObject.transform.position.z + diff/multiple >= 0.5f) {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0.5f);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 269, 0));
                    }
                    else {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,gameObject.transform.position.z + diff/multiple);
                    }
                }
			}
		}else if(gameObject.transform.rotation.eulerAngles.y>270 && gameObject.transform.rotation.eulerAngles.y<360){
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            // Offsets are measured down from 360: yaw 359 gives x ≈ 1.11 and z ≈ -1.59, and yaw
            // 270 gives (2.2, -0.5).
            gameObject.transform.position = new Vector3(1.1f + angularX * (360-(gameObject.transform.rotation.eulerAngles.y)), gameObject.transform.position.y,-1.6f + angularZ * (360-gameObject.transform.rotation.eulerAngles.y));
            if (gameObject.transform.rotation.eulerAngles.y <= 270)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 270, 0));
                gameObject.transform.position = new Vector3(2.2f,1.5f,-0.5f);
            }
            
		}else if(gameObject.transform.rotation.eulerAngles.y==0){
			if (gameObject.transform.position.x >=-1.1f) {
                if (gameObject.transform.position.x <= 1.1f) {
                    if (gameObject.transform.position.x + diff/multiple >= 1.1f) {
                        gameObject.transform.position = new Vector3(1.1f, gameObject.transform.position.y,gameObject.transform.position.z);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 359, 0));
                    }
                    else {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x + diff / multiple, gameObject.transform.position.y, gameObject.transform.position.z);
                    }

                }
			}

		}else if(gameObject.transform.rotation.eulerAngles.y>0 && gameObject.transform.rotation.eulerAngles.y<90){
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            gameObject.transform.position = new Vector3(-2.2f + angularX * (90-gameObject.transform.rotation.eulerAngles.y), gameObject.transform.position.y,-0.5f - angularZ * (90-gameObject.transform.rotation.eulerAngles.y));
            // A turn below 0 wraps to just under 360, so the ≥ 270 test catches it along with ≤ 0.
            if (gameObject.transform.rotation.eulerAngles.y <= 0 || gameObject.transform.rotation.eulerAngles.y >= 270)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20,0,0));
                gameObject.transform.position = new Vector3(-1.1f, 1.5f, -1.6f);
            }
            
        }else if(gameObject.transform.rotation.eulerAngles.y==180){
			if (gameObject.transform.position.x >=-1.1f) {
                if (gameObject.transform.position.x <= 1.1f) {
                    if (gameObject.transform.position.x - diff / multiple <= -1.1f) {
                        gameObject.transform.position = new Vector3(-1.1f, gameObject.transform.position.y, gameObject.transform.position.z);
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, 179, 0));
                    }
                    else {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x - diff/multiple, gameObject.transform.position.y, gameObject.transform.position.z);
                    }

                }
			}

		}else if(gameObject.transform.rotation.eulerAngles.y>180 && gameObject.transform.rotation.eulerAngles.y<270){
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, gameObject.transform.rotation.eulerAngles.y - diff/angularMultiple, 0));
            gameObject.transform.position = new Vector3(2.2f + angularX * (gameObject.transform.rotation.eulerAngles.y-270), gameObject.transform.position.y,0.5f - angularZ * (gameObject.transform.rotation.eulerAngles.y-270));
            // Snaps to (1.1, 1.5, 1.6), the x = 1.1 end of the yaw-180 side, which then carries
            // the camera toward x = -1.1.
            if (gameObject.transform.rotation.eulerAngles.y <= 180)
            {
                gameObject.transform.rotation = Quaternion.Euler(new Vector3(20, -180, 0));
                gameObject.transform.position = new Vector3(1.1f, 1.5f, 1.6f);
            }
            
        }
	}
}
