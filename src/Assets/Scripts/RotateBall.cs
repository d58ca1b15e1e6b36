/*
 * Drives a drag control for picking a point on the ball. Pressing the rotate button in StrikeBall
 * or ChooseBall mode, when jiasaiBool is set, records the press position and scales the rotate
 * panel open. While the button is held, Update turns the drag offset into a point clamped to a
 * circle and moves a sprite there. movePoint then sorts that point into a centre disc or one of
 * eight sectors in an inner or outer ring; it lights the matching child and writes a fixed offset
 * to GameFactory.rotateBallPos. On release the panel shrinks shut and a tutorial step may advance,
 * while a small sprite keeps mirroring the chosen point every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateBall : MonoBehaviour {

    /// <summary>
    /// Slope limits for the eight sectors: 2.4142 and 0.4142 are tan 67.5° and tan 22.5°. Sectors
    /// therefore span 45°, centred on the axes and on the diagonals.
    /// </summary>
    private float k1 = 2.4142f;
    private float k2 = 0.4142f;
    private float k3 = -0.4142f;
    private float k4 = -2.4142f;
    /// <summary>
    /// Set only by UIActive and cleared on mouse release; dragging moves the point only while it is
    /// true.
    /// </summary>
    private bool showRotate = false;

    public GameObject smallRotateObj;
    public GameObject rotateObj;
    public GameObject blackBottom;

    /// <summary>
    /// Drag offset from the press position, divided by 1.5 before it is used.
    /// </summary>
    private float mousePosX;
    private float mousePosY;

    private float mousePosInitX;
    private float mousePosInitY;
    /// <summary>
    /// Highlight child lit most recently; movePoint turns it off when another sector is chosen, and
    /// release turns it off.
    /// </summary>
    private GameObject beforeShader;

    /// <summary>
    /// Chosen point in the rotate panel's local units, which is Config.radius *
    /// Config.radiusMultiple at most from the centre; it keeps its value after release.
    /// </summary>
    public Vector3 rotateBall;
    // Use this for initialization
    void Start () {
	
	}

    void OnEnable()
    {
        // Starts at the centre highlight, so the first sector change and the first release turn
        // off a valid object.
        beforeShader = rotateObj.transform.FindChild("Choose_Centeer").gameObject;
    }

    /// <summary>
    /// Slope y/x of rotateBall, recomputed in movePoint; it is ±Infinity when x is 0 and y is not,
    /// and those values fall in the up/down sector.
    /// </summary>
    private float k;

    // Update is called once per frame
    void Update () 
    {
        if (Input.GetMouseButton(0) && showRotate)
        {
            mousePosX = Input.mousePosition.x - mousePosInitX;
            mousePosY = Input.mousePosition.y - mousePosInitY;
            // Dividing by 1.5 means the mouse moves 1.5 screen pixels for each unit of offset, so
            // the clamp radius is reached after a drag 1.5 times as long.
            mousePosX = mousePosX / 1.5f;
            mousePosY = mousePosY / 1.5f;
            // Inside the circle of Config.radius the offset is used as is; outside it, the
            // branches below project it onto the circle's edge.
            if (mousePosX * mousePosX + mousePosY * mousePosY <= Config.radius * Config.radius)
            {
                rotateBall = new Vector3(mousePosX * Config.radiusMultiple, mousePosY * Config.radiusMultiple, 0);
                rotateObj.transform.FindChild("Sprite").localPosition = rotateBall;
            }
            else
            {
                // Offsets that lie exactly on an axis are clamped directly, so the slope below
                // never divides by zero.
                if(mousePosX == 0)
                {
                    if(mousePosY>0)
                    {
                        rotateBall = new Vector3(0, Config.radius * Config.radiusMultiple, 0);
                    }
                    else
                    {
                        rotateBall = new Vector3(0, -Config.radius * Config.radiusMultiple, 0);
                    }
                    rotateObj.transform.FindChild("Sprite").localPosition = rotateBall;
                }
                else if (mousePosY == 0)
                {
                    if (mousePosX > 0)
                    {
                        rotateBall = new Vector3(Config.radius * Config.radiusMultiple, 0, 0);

                    }
                    else
                    {
                        rotateBall = new Vector3(-Config.radius * Config.radiusMultiple, 0, 0);
                    }
                    rotateObj.transform.FindChild("Sprite").localPosition = rotateBall;
                }
                else
                {
                    // Both divisions by the squared length cancel, so a is simply mousePosY /
                    // mousePosX, the slope of the drag.
                    float a = mousePosY / (mousePosX * mousePosX + mousePosY * mousePosY) / (mousePosX / (mousePosX * mousePosX + mousePosY * mousePosY));

                    // This x and y lie on the circle along that slope. For example, with a radius
                    // of 25 and an offset of (30, 40), a = 4/3, x = sqrt(625 / (25/9)) = 15 and y
                    // = 20.
                    float x = Mathf.Sqrt(Config.radius * Config.radius / (1 + a * a));
                    float y = a * x;

                    // The square root is never negative and y follows the sign of a, so each
                    // coordinate is flipped to match the drag's own sign. An offset of (-30, 40)
                    // gives a = -4/3, x = 15 and y = -20, and after both flips the result is (-15,
                    // 20).
                    if (mousePosX * x < 0)
                    {
                        x = -x;
                    }
                    if (mousePosY * y < 0)
                    {
                        y = -y;
                    }
                    rotateBall = new Vector3(x * Config.radiusMultiple, y * Config.radiusMultiple, 0 );
                    rotateObj.transform.FindChild("Sprite").localPosition = rotateBall;
                }
            }

            movePoint();
        }
        // Release hides the panel whether or not a drag was running; the last rotateBall and
        // rotateBallPos stay as chosen.
        if (Input.GetMouseButtonUp(0))
        {
            showRotate = false;
            beforeShader.SetActive(false);
            StartCoroutine(ShowAndClose(false));
            blackBottom.SetActive(false);
            // In novice mode at the ninth step, releasing with the point more than 70 units above
            // centre moves the tutorial to the tenth step.
            if(rotateBall.y > 70 && GameFactory.GetInstance().isNovice && NoviceCourse.instance.noviceType == NoviceCourseType.Ninth)
            {
                NoviceCourse.instance.noviceType = NoviceCourseType.Tenth;
                NoviceCourse.instance.OperationCourse();
            }
        }
        // Runs every frame, so the small indicator shows rotateBall at radius scale even when no
        // drag is happening.
        smallRotateObj.transform.FindChild("Sprite").localPosition = rotateBall/Config.radiusMultiple;
    }

    /// <summary>
    /// Scales rotateObj up to open it or down to close it in steps of 0.1, pausing 0.02 s between
    /// steps, about 0.2 s in all.
    /// </summary>
    IEnumerator ShowAndClose(bool _isShow)
    {
        if (_isShow)
        {
            rotateObj.SetActive(_isShow);
            for (float i = 0; i <= 1; i += 0.1f)
            {
                rotateObj.transform.localScale = new Vector3(i, i, i);
                yield return new WaitForSeconds(0.02f);

            }
            // Float steps of 0.1 may not sum to exactly 1, so the full scale is set after the
            // loop.
            rotateObj.transform.localScale = Vector3.one;
        }
        else
        {
            for (float i = 1; i >= 0; i -= 0.1f)
            {
                rotateObj.transform.localScale = new Vector3(i, i, i);
                yield return new WaitForSeconds(0.02f);

            }
            // The panel is only deactivated once the shrink loop has finished.
            rotateObj.SetActive(_isShow);
        }
    }

    /// <summary>
    /// Button handler; only the rotate button is handled, and only when no drag is already open.
    /// </summary>
    private void UIActive(GameObject obj)
    {
        switch (obj.name)
        {
            case StringConfig.Rotate_Button:
                if (!showRotate)
                {
                    if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.ChooseBall)
                    {
                        if (GameFactory.GetInstance().gamePlayModel.jiasaiBool)
                        {
                            showRotate = true;
                            StartCoroutine(ShowAndClose(true));
                            blackBottom.SetActive(true);
                            // The press position is the origin for every drag offset in Update.
                            mousePosInitX = Input.mousePosition.x;
                            mousePosInitY = Input.mousePosition.y;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shoelace formula: half the absolute cross product of the triangle's edges; for (0,0), (4,0)
    /// and (0,3) it gives 6.
    /// </summary>
    float TriangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
    {
        return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2f);
    }

    /// <summary>
    /// A point is inside, or on an edge, when the three triangles it forms with the corners add up
    /// to the whole area; an outside point gives a larger sum.
    /// </summary>
    bool IsINTriangle(Vector2 point, Vector2 v0, Vector2 v1, Vector2 v2)
    {
        float Px = point.x;
        float Py = point.y;
        float v0x = v0.x;
        float v0y = v0.y;
        float v1x = v1.x;
        float v1y = v1.y;
        float v2x = v2.x;
        float v2y = v2.y;

        float S = TriangleArea(v0x, v0y, v1x, v1y, v2x, v2y);
        float S1 = TriangleArea(Px, Py, v0x, v0y, v1x, v1y) +
                  TriangleArea(Px, Py, v0x, v0y, v2x, v2y) +
                  TriangleArea(Px, Py, v1x, v1y, v2x, v2y);
        // The 0.01 tolerance absorbs float rounding in the area sums.
        if (Mathf.Abs(S - S1) <= 0.01f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Picks one highlight from the squared length of rotateBall: up to 2500 (radius 50) is the
    /// centre, above that up to 11025 (radius 105) is the inner ring, and beyond it is the outer
    /// ring. Inside each ring the slope k chooses one of four sector pairs and a coordinate sign
    /// chooses the side. For example, (60, 60) has length about 85 and k = 1, so it lights
    /// Choose_RightUp_Down and sets rotateBallPos to (55, 55).
    /// </summary>
    private void movePoint()
    {
        // At the origin k is NaN, but the centre branch below never reads it.
        k = rotateBall.y / rotateBall.x;
        if(rotateBall.x * rotateBall.x +　rotateBall.y *　rotateBall.y <= 2500)
        {
            // Each branch follows the same steps: turn off the previous highlight if it is another
            // child, then, if the target is off, light it, record it and write its offset.
            // rotateBallPos therefore changes only when the sector changes or after a release has
            // turned the highlight off.
            if(rotateObj.transform.FindChild("Choose_Centeer").gameObject != beforeShader)
            {
                beforeShader.SetActive(false);
            }
            if(!rotateObj.transform.FindChild("Choose_Centeer").gameObject.activeSelf)
            {
                rotateObj.transform.FindChild("Choose_Centeer").gameObject.SetActive(true);
                beforeShader = rotateObj.transform.FindChild("Choose_Centeer").gameObject;
                // The centre disc writes a zero offset.
                GameFactory.GetInstance().rotateBallPos = Vector3.zero;
            }
        }
        else if(rotateBall.x * rotateBall.x + rotateBall.y * rotateBall.y > 2500 && rotateBall.x * rotateBall.x + rotateBall.y * rotateBall.y <= 11025)
        {
            // |k| of at least tan 67.5° means the point is within 22.5° of the vertical axis; the
            // sign of y then picks up or down.
            if((k >= k1 || k <= k4))
            {
                if (rotateBall.y>0)
                {
                    if (rotateObj.transform.FindChild("Choose_Up_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Up_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Up_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Up_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(0, 80, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_Down_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Down_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Down_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Down_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(0, -80, 0);
                    }
                }
                
            }
            else if(k >= k2 && k <= k1)
            {
                // In this slope range x and y share a sign, so positive x means upper right and
                // negative x means lower left.
                if (rotateBall.x > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_RightUp_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_RightUp_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_RightUp_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_RightUp_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(55, 55, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_LeftDown_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_LeftDown_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_LeftDown_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_LeftDown_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(-55, -55, 0);
                    }
                }
            }
            else if (k >= k3 &&k <= k2)
            {
                // Slopes near zero lie within 22.5° of the horizontal axis, and the sign of x
                // picks right or left.
                if (rotateBall.x > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_Right_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Right_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Right_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Right_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(80, 0, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_Left_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Left_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Left_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Left_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(-80, 0, 0);
                    }
                }
            }
            else if(k >= k4 &&　k <= k3)
            {
                // Negative slopes here mean x and y have opposite signs, so positive x is lower
                // right and negative x is upper left.
                if (rotateBall.x > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_RightDown_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_RightDown_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_RightDown_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_RightDown_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(55, -55, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_LeftUp_Down").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_LeftUp_Down").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_LeftUp_Down").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_LeftUp_Down").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(-55, 55, 0);
                    }
                }
            }
        }
        else if(rotateBall.x * rotateBall.x + rotateBall.y * rotateBall.y > 11025)
        {
            // The outer ring repeats the inner ring's sector tests on the *_Up children, with
            // larger offsets: 110 on the axes instead of 80, and 95 on the diagonals instead of
            // 55.
            if ((k >= k1 || k <= k4))
            {
                if (rotateBall.y > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_Up_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Up_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Up_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Up_Up").gameObject;
                        // Every straight-up point beyond radius 105 gets this same offset; its
                        // exact distance does not matter.
                        GameFactory.GetInstance().rotateBallPos = new Vector3(0, 110, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_Down_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Down_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Down_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Down_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(0, -110, 0);
                    }
                }

            }
            else if (k >= k2 && k <= k1)
            {
                if (rotateBall.x > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_RightUp_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_RightUp_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_RightUp_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_RightUp_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(95, 95, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_LeftDown_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_LeftDown_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_LeftDown_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_LeftDown_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(-95, -95, 0);
                    }
                }
            }
            else if (k >= k3 && k <= k2)
            {
                if (rotateBall.x > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_Right_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Right_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Right_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Right_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(110, 0, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_Left_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_Left_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_Left_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_Left_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(-110, 0, 0);
                    }
                }
            }
            else if (k >= k4 && k <= k3)
            {
                if (rotateBall.x > 0)
                {
                    if (rotateObj.transform.FindChild("Choose_RightDown_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_RightDown_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_RightDown_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_RightDown_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(95, -95, 0);
                    }
                }
                else
                {
                    if (rotateObj.transform.FindChild("Choose_LeftUp_Up").gameObject != beforeShader)
                    {
                        beforeShader.SetActive(false);
                    }
                    if (!rotateObj.transform.FindChild("Choose_LeftUp_Up").gameObject.activeSelf)
                    {
                        rotateObj.transform.FindChild("Choose_LeftUp_Up").gameObject.SetActive(true);
                        beforeShader = rotateObj.transform.FindChild("Choose_LeftUp_Up").gameObject;
                        GameFactory.GetInstance().rotateBallPos = new Vector3(-95, 95, 0);
                    }
                }
            }
        }
    }
}
