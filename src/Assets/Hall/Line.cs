/*
 * Draws the aim guide for the cue ball each frame. A ray of at most 3 units is cast from this
 * object along `direction`, and a LineRenderer is drawn from this object to the hit point. On a
 * ball trigger, it publishes the ball's number to GameFactory for the Choose_Ball icon, shows a
 * ghost ball at the contact point and lights the target's Halo child. On a table-edge hit, it
 * computes a reflected point from the cushion's slope. The guide is hidden in match play, when
 * GameStatus.getLine() is 0, or while the cue object is inactive.
 */
using UnityEngine;

public class Line : MonoBehaviour {
	/// <summary>
	/// Ghost ball created hidden in Start. It is shown at the contact point only while the ray
	/// rests on a BallTrigger.
	/// </summary>
	public GameObject objEmpty;
	/// <summary>
	/// Replaced in Awake by a new empty object, whatever the inspector held. Update moves it to the
	/// latest ray hit point.
	/// </summary>
	public GameObject lookObj;
	/// <summary>
	/// Base vertex count of the line. With the default of 1, Update adds one vertex so the line has
	/// origin and hit point. The loop does work only for i == 0, so larger values add vertices
	/// without casting further rays.
	/// </summary>
	public int nReflections = 1;
	public Vector3 direction = Vector3.zero;
	private Transform goTransform;
	private LineRenderer lineRenderer;
	private LineRenderer lineRenderer1;
	private Ray ray;
	private RaycastHit hit;
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened Line.
	/// </summary>
	public static Line instance;
	/// <summary>
	/// First holds the vector from this object to the cue's "Cue" child. On a ball or cushion hit,
	/// it is then overwritten with a world point past the contact.
	/// </summary>
	private Vector3 inDirection;
	private int nPoints;
	private float posX;
	private float posZ;
	
	private GameObject[] ballList;

	/// <summary>
	/// Runs before any Start, so `instance` and both renderers exist early. Children named "Line"
	/// and "Line1" must exist, or FindChild returns null and GetComponent throws.
	/// </summary>
	private void Awake ()
	{
		instance = this;
		lookObj = new GameObject ("lookObj");
		lookObj.transform.position = new Vector3 (0.65f, Config.ballHigh, 0f);
		goTransform = GetComponent<Transform> ();
		lineRenderer = transform.FindChild ("Line").GetComponent<LineRenderer> ();
		lineRenderer1 = transform.FindChild ("Line1").GetComponent<LineRenderer> ();
	}

	private void Start ()
	{
		ballList = GameObject.FindGameObjectsWithTag ("Ball");
		// Needs this prefab under a Resources folder. It is kept inactive until the ray touches a
		// ball.
		objEmpty = (GameObject)Instantiate (Resources.Load ("Prefabs/Ball/PoolEight/BallEmpty"));
		objEmpty.SetActive (false);
	}
	
	private void Update ()
	{
		// Hides the guide and the ball icon and skips all raycasting in match play or when the
		// line setting is 0.
		if (GameFactory.GetInstance ().playerType == PlayerType.Match || GameStatus.getLine () == 0) {
			lineRenderer.enabled = false;
			GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").FindChild ("Choose_Ball").gameObject.SetActive (false);
			return;
		} else {
			// A null cueObj does not stop the guide. Only an existing but inactive cue hides it
			// and clears the selected ball (-1).
			if (GameFactory.GetInstance ().cueObj != null) {
				if (!GameFactory.GetInstance ().cueObj.activeSelf) {
					lineRenderer.enabled = false;
					if (objEmpty.activeSelf)
						objEmpty.SetActive (false);
					GameFactory.GetInstance ().selectBallNum = -1;
					GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").FindChild ("Choose_Ball").gameObject.SetActive (false);
					return;
				}
			}
			lineRenderer.enabled = true;
		}
		ray = new Ray (goTransform.position, direction);
		// First cast drives only the selected-ball UI.
		if (Physics.Raycast (ray.origin, direction, out hit, 3)) {
			lookObj.transform.position = hit.point;
			if (hit.collider.tag.Equals ("BallTrigger")) {
				// Reads the number from the Ball component on the trigger's parent, so every
				// BallTrigger collider must sit under a Ball object. The sprite name is "ball_"
				// plus that number.
				GameFactory.GetInstance ().selectBallNum = hit.collider.gameObject.transform.parent.GetComponent<Ball> ().ballModel.ballNum;
				GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").FindChild ("Choose_Ball").gameObject.SetActive (true);
				GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").FindChild ("Choose_Ball").GetComponent<UISprite> ().spriteName = "ball_" + hit.collider.gameObject.transform.parent.GetComponent<Ball> ().ballModel.ballNum;
			} else {
				GameFactory.GetInstance ().selectBallNum = -1;
				GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").FindChild ("Choose_Ball").gameObject.SetActive (false);
			}
		} else {
			// With no hit, the selection is cleared but Choose_Ball keeps its current active
			// state.
			GameFactory.GetInstance ().selectBallNum = -1;
		}
		nPoints = nReflections;
		lineRenderer.SetVertexCount (nPoints);
		lineRenderer.SetPosition (0, goTransform.position);
		
		// Only i == 0 has a body. It repeats the same raycast and fills vertex 1.
		for (int i = 0; i <= nReflections; i++) {
			if (i == 0) {
				if (Physics.Raycast (ray.origin, direction, out hit, 3)) {
					// ballLight remembers the ball whose Halo is lit. When the ray moves to
					// another object, the old halo is switched off. ballLight is only replaced
					// when the new hit is a ball; on a cushion hit, the TableEdge branch below
					// sets it to null.
					if (GameFactory.GetInstance ().ballLight == null) {
						if (hit.collider.tag.Equals ("BallTrigger")) {
							GameFactory.GetInstance ().ballLight = hit.collider.gameObject.transform.parent.gameObject;
						}
					} else {
						if (GameFactory.GetInstance ().ballLight != hit.collider.gameObject.transform.parent.gameObject) {
							if (GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.activeSelf) {
								GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.SetActive (false);
							}
							if (hit.collider.tag.Equals ("BallTrigger")) {
								GameFactory.GetInstance ().ballLight = hit.collider.gameObject.transform.parent.gameObject;
							}
						}
					}
					
					inDirection = GameFactory.GetInstance ().cueObj.transform.FindChild ("Cue").position - transform.position;
					if (hit.collider.tag.Equals ("BallTrigger")) {
						objEmpty.SetActive (true);
						objEmpty.transform.position = new Vector3 (hit.point.x, Config.ballHigh, hit.point.z);
						// Formula returns the x and z parts of a velocity from the incoming
						// vector, a zero second velocity, and the ghost and target centres.
						float v1xx = Formula.v1xxMethod (inDirection.x, inDirection.z, 0f, 0f, objEmpty.transform.position.x, hit.transform.position.x, objEmpty.transform.position.z, hit.transform.position.z);
						float v1zz = Formula.v1zzMethod (inDirection.x, inDirection.z, 0f, 0f, objEmpty.transform.position.x, hit.transform.position.x, objEmpty.transform.position.z, hit.transform.position.z);
						// Stores a point 5 times that velocity beyond the contact, at ball height.
						this.inDirection = new Vector3 (hit.point.x + v1xx * 5, Config.ballHigh, hit.point.z + v1zz * 5);
						if (GameFactory.GetInstance ().ballLight != null) {
							if (!GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.activeSelf) {
								GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.SetActive (true);
							}
						}
					} else if (hit.collider.tag.Equals ("TableEdge")) {
						objEmpty.SetActive (false);
						// arc is the cushion slope in the x-z plane. 0 is used for the top and
						// bottom centre rails and NegativeInfinity for the four side rails. A
						// TableEdge name matching neither list leaves arc at 0.
						float arc = 0;
						Vector3 collisionRoute = Vector3.zero;
						float infinity = 0;
						float zero = 0;
						if (hit.collider.gameObject.name.Equals ("TopCenter")) {
							arc = 0;
							infinity = 0;
							zero = -1;
						} else if (hit.collider.gameObject.name.Equals ("LeftTopCenter")) {
							arc = float.NegativeInfinity;
							infinity = -1;
							zero = 0;
						} else if (hit.collider.gameObject.name.Equals ("LeftBottomCenter")) {
							arc = float.NegativeInfinity;
							infinity = -1;
							zero = 0;
						} else if (hit.collider.gameObject.name.Equals ("RightTopCenter")) {
							arc = float.NegativeInfinity;
							infinity = 1;
							zero = 0;
						} else if (hit.collider.gameObject.name.Equals ("RightBottomCenter")) {
							arc = float.NegativeInfinity;
							infinity = 1;
							zero = 0;
						} else if (hit.collider.gameObject.name.Equals ("BottomCenter")) {
							arc = 0;
							infinity = 0;
							zero = 1;
						}
						// Curved jaw segments get their slope from Formula.arcCollidePoint at the
						// hit point for the given edge type.
						if (hit.collider.gameObject.name.Equals ("TopLeft")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcTopRight);
						} else if (hit.collider.gameObject.name.Equals ("TopRight")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcTopLeft);
						} else if (hit.collider.gameObject.name.Equals ("LeftTopLeft")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcLeftTopBottom);
						} else if (hit.collider.gameObject.name.Equals ("LeftTopRight")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcLeftTopTop);
						} else if (hit.collider.gameObject.name.Equals ("LeftBottomLeft")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcLeftBottomBottom);
						} else if (hit.collider.gameObject.name.Equals ("LeftBottomRight")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcLeftBottomTop);
						} else if (hit.collider.gameObject.name.Equals ("RightTopLeft")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcRightTopTop);
						} else if (hit.collider.gameObject.name.Equals ("RightTopRight")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcRightTopBottom);
						} else if (hit.collider.gameObject.name.Equals ("RightBottomLeft")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcRightBottomTop);
						} else if (hit.collider.gameObject.name.Equals ("RightBottomRight")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcRightBottomBottom);
						} else if (hit.collider.gameObject.name.Equals ("BottomLeft")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcBottomLeft);
						} else if (hit.collider.gameObject.name.Equals ("BottomRight")) {
							arc = Formula.arcCollidePoint (hit.point.x, hit.point.z, inDirection.x, inDirection.z, TableEdgeType.ArcBottomRight);
						}
						float v2xx = 0;
						float v2zz = 0;
						// For NegativeInfinity, x is kept and z negated; for 0, x is negated and z
						// kept. Both are scaled by Config.e1. Any other slope takes the rotation
						// branch.
						if (arc == float.NegativeInfinity) {
							v2xx = Config.e1 * inDirection.x;
							v2zz = Config.e1 * (-inDirection.z);
						} else if (arc == 0) {
							v2xx = Config.e1 * (-inDirection.x);
							v2zz = Config.e1 * inDirection.z;
						} else {
							// Rotates into the slope's frame, keeps the along-edge part, negates
							// the normal part, scales both by e1, and rotates back. For example,
							// arc = 1 gives sin = cos ≈ 0.707, so an incoming (1, 0) yields v2x ≈
							// 0.707, v2y ≈ -0.707 and ends as (0, e1).
							float v2sin = arc / Mathf.Sqrt (1 + arc * arc);
							float v2cos = 1 / Mathf.Sqrt (1 + arc * arc);
							float v2x = inDirection.x * v2cos + inDirection.z * v2sin;
							float v2y = inDirection.z * v2cos - inDirection.x * v2sin;
							float v2x1 = Config.e1 * v2x;
							float v2y1 = -Config.e1 * v2y;
							float v1x_ = v2x1 * v2cos - v2y1 * v2sin;
							float v1z_ = v2x1 * v2sin + v2y1 * v2cos;
							v2xx = v1x_;
							v2zz = v1z_;
						}
						// Reflected point 3 units of the result past the contact. A cushion hit
						// also clears any lit halo.
						this.inDirection = new Vector3 (hit.point.x + v2xx * 3, Config.ballHigh, hit.point.z + v2zz * 3);
						if (GameFactory.GetInstance ().ballLight != null) {
							if (GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.activeSelf) {
								GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.SetActive (false);
							}
							GameFactory.GetInstance ().ballLight = null;
						}
					}
					
					// Grows the line to two vertices only when nReflections is 1. Otherwise the
					// existing count already covers index 1.
					if (nReflections == 1) {
						nPoints++;
						lineRenderer.SetVertexCount (nPoints);
					}
					
					lineRenderer.SetPosition (i + 1, hit.point);
				} else {
					// A miss hides the ghost and the halo and forgets ballLight, leaving only the
					// origin vertex.
					if (objEmpty.activeSelf)
						objEmpty.SetActive (false);
					if (GameFactory.GetInstance ().ballLight != null) {
						if (GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.activeSelf) {
							GameFactory.GetInstance ().ballLight.transform.FindChild ("Halo").gameObject.SetActive (false);
						}
						GameFactory.GetInstance ().ballLight = null;
					}
				}
			} 
		}
	}

}
