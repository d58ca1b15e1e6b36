/*
 * Computes ball motion on the table's x–z plane: two-ball collisions for equal masses with
 * restitution, spin set up from a cue offset, per-step spin and friction updates, contact slopes
 * on curved cushions, and truncating arithmetic. For a collision, the centre line becomes a
 * sine/cosine pair, both velocities are projected onto normal and tangential axes, the normal
 * parts are exchanged and the result is rotated back. startAngularSpeed reads the shared
 * GameFactory singleton and writes the BallModel of the ball under key 0. dragAngularSpeed then
 * runs on a BallModel step by step, reading back the spin fields that startAngularSpeed and
 * v1AngularMethod write. Most results are truncated toward zero to two or four decimals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds no fields of its own. State lives in the GameFactory singleton, in Config values and in
/// the BallModel instances passed in.
/// </summary>
public class Formula {
	//击球线和X轴的夹角正弦值(x1,z1是左侧球坐标；x2,z2是右侧球坐标，则夹角为击球线从右到左的夹角。)
	public static double sinaMethod(float x1,float x2,float z1,float z2){
		// Sine of the centre line's angle: the z offset from the left ball to the right ball,
		// divided by their distance. A left ball at (0,0) and a right ball at (3,4) give 4/5 =
		// 0.8. Coincident centres give a zero denominator.
		double sina = (z2-z1) / new Vector2(x1-x2,z1-z2).magnitude;    
		// Truncates toward zero to two decimals, so 0.8366 becomes 0.83 and -0.8366 becomes -0.83.
		// As a result the sine/cosine pair is only approximately unit length.
		sina = (int)(sina * 100) / 100.0;
		return (float)sina;
	}

	//击球线和X轴的夹角余弦值
	public static double cosaMethod(float x1,float x2,float z1,float z2){
		// Same construction over the x offset. The (0,0) to (3,4) example gives 3/5 = 0.6, which
		// then gets the same two-decimal truncation.
		double cosa = (x2-x1) / new Vector2(x1-x2,z1-z2).magnitude;
        cosa = (int)(cosa * 100) / 100.0;
		return (float)cosa;
	}

	//左侧球碰撞前投影到击球线上，平行于击球线上的法线速度大小（夹角为击球线从上到下）
	public static float v1nMethod(float v1x,float cosa,float v1y,float sina){
		// Normal component: the dot product of the velocity with the centre-line direction (cosa,
		// sina). With v1 = (2,0) and the 0.6/0.8 pair this is 1.2. v1y is the z velocity, matching
		// the z coordinates used for sina.
		float v1n = v1x*cosa + v1y*sina;
		return v1n;
	}

	//右侧球碰撞前投影到击球线上，平行于击球线上的法线速度大小（夹角为击球线从上到下）
	public static float v2nMethod(float v2x,float cosa,float v2y,float sina){
		float v2n = v2x*cosa + v2y*sina;
		return v2n;
	}

	//左侧球碰撞前垂直于击球线上的切线速度大小（垂线顺时针旋转90度方向）
	public static float v1tMethod(float v1x,float sina,float v1y,float cosa){
		// Tangential component: the dot product with the centre line turned 90 degrees, (-sina,
		// cosa). With v1 = (2,0) this is -1.6, and 1.2² + 1.6² gives back 2².
		float v1t = -v1x*sina + v1y*cosa;
		return v1t;
	}

	//右侧球碰撞前垂直于击球线上的切线速度大小（垂线顺时针旋转90度方向）
	public static float v2tMethod(float v2x,float sina,float v2y,float cosa){
		float v2t = -v2x*sina + v2y*cosa;
		return v2t;
	}

	//碰撞后左侧球平行于击球线上的法向速度
	public static float v1nnMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2){
		// Recomputes the angle and both normal components from the raw arguments. Every method
		// combined for one collision must therefore receive the same eight values.
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v1n = v1nMethod (v1x, cosa, v1y, sina);
		float v2n = v2nMethod (v2x, cosa, v2y, sina);
		// One-dimensional impact of equal masses with restitution Config.e. With e = 1 the normal
		// parts swap (v1nn = v2n); with e = 0 both balls take the average. v1nn + v2nn always
		// equals v1n + v2n, so momentum along the line is kept.
		float v1nn = ((1-Config.e)*v1n + (1+Config.e)*v2n) / 2;
		return v1nn;
	}

	//碰撞后右侧球平行于击球线上的法向速度
	public static float v2nnMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2){
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v1n = v1nMethod (v1x, cosa, v1y, sina);
		float v2n = v2nMethod (v2x, cosa, v2y, sina);
		float v2nn = ((1+Config.e)*v1n + (1-Config.e)*v2n) / 2;
		return v2nn;
	}

	//碰撞后左侧球的X轴合速度
	public static float v1xxMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2){
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v1nn = v1nnMethod (v1x,v1y,v2x,v2y,x1,x2,z1,z2);
		float v1t = v1tMethod (v1x, sina, v1y, cosa);
		// Rotates (new normal, unchanged tangential) back to world axes, so the tangential part
		// passes through the impact untouched. Example: v1 = (2,0), v2 = (0,0), e = 1 and the
		// 0.6/0.8 pair give v1nn = 0 and v1t = -1.6, so v1xx = 1.28.
		float v1xx = v1nn*cosa - v1t*sina;
		return v1xx;
	}

	//碰撞后左侧球的Y轴合速度
	public static float v1zzMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2){
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v1nn = v1nnMethod (v1x, v1y, v2x, v2y, x1, x2, z1, z2);
		float v1t = v1tMethod (v1x, sina, v1y, cosa);
		// Z counterpart. The same example gives v1zz = -0.96, so (1.28, -0.96) is at right angles
		// to the centre line.
		float v1zz = v1nn*sina + v1t*cosa;
		return v1zz;
	}

	//碰撞后右侧球的X轴合速度
	public static float v2xxMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2){
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v2nn = v2nnMethod (v1x, v1y, v2x, v2y, x1, x2, z1, z2);
		float v2t = v2tMethod (v2x, sina, v2y, cosa);
		// Same rotation for the right ball. In the example v2nn = 1.2 and v2t = 0 give (0.72,
		// 0.96), and adding ball 1's (1.28, -0.96) returns the incoming (2,0).
		float v2xx = v2nn*cosa - v2t*sina;
		return v2xx;
	}

	//碰撞后右侧球的Y轴合速度
	public static float v2zzMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2){
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v2nn = v2nnMethod (v1x, v1y, v2x, v2y, x1, x2, z1, z2);
		float v2t = v2tMethod (v2x, sina, v2y, cosa);
		float v2zz = v2nn*sina + v2t*cosa;
		return v2zz;
	}

	/// <summary>
	/// Sets up a struck ball's spin from the cue offset rotateBallPos and the launch velocity
	/// vect3, using only x and z. insideLineDirection keeps the plain launch velocity, while
	/// lineDirection adds a spin term. The angular fields are converted to degrees times fixTime,
	/// and angularRotaton then sets the rotation axis. The sign of rotateBallPos.y chooses between
	/// the forward branch and the reverse branch.
	/// </summary>
	public static void startAngularSpeed(Vector3 vect3){
		// moment grows linearly with the offset length measured against Config.radius *
		// Config.radiusMultiple. An offset equal to that length gives moment = (ballDiameter/2) *
		// 5/7.
		GameFactory.GetInstance ().gamePlayModel.moment = Config.ballDiameter / 2 * Mathf.Sqrt(GameFactory.GetInstance().rotateBallPos.x * GameFactory.GetInstance().rotateBallPos.x + GameFactory.GetInstance().rotateBallPos.y * GameFactory.GetInstance().rotateBallPos.y) / (Config.radius * Config.radiusMultiple) * 5.0f / 7.0f;
		// Substituting moment, with q the offset ratio above and R the ball radius, this becomes
		// startSpeed = 5·q·|v| / (7·R). For example, q = 1, horizontal speed 7 and R = 0.5 give
		// 10.
		float startSpeed = 5 * GameFactory.GetInstance().gamePlayModel.moment / (2 * (Config.ballDiameter / 2) * (Config.ballDiameter / 2)) *
								Mathf.Sqrt(vect3.x*vect3.x +vect3.z*vect3.z) * 0.4f;
		// r1 and r2 split startSpeed by the offset's unit direction. An offset of (0.6, 0.8) gives
		// r1 = 0.8·startSpeed and r2 = 0.6·startSpeed.
		float r1 = GameFactory.GetInstance ().rotateBallPos.y / Mathf.Sqrt (GameFactory.GetInstance ().rotateBallPos.x * GameFactory.GetInstance ().rotateBallPos.x + GameFactory.GetInstance ().rotateBallPos.y * GameFactory.GetInstance ().rotateBallPos.y)*startSpeed;
		float r2 = GameFactory.GetInstance ().rotateBallPos.x / Mathf.Sqrt (GameFactory.GetInstance ().rotateBallPos.x * GameFactory.GetInstance ().rotateBallPos.x + GameFactory.GetInstance ().rotateBallPos.y * GameFactory.GetInstance ().rotateBallPos.y)*startSpeed;
		float r3 = GameFactory.GetInstance ().rotateBallPos.y / Mathf.Sqrt (GameFactory.GetInstance ().rotateBallPos.x * GameFactory.GetInstance ().rotateBallPos.x + GameFactory.GetInstance ().rotateBallPos.y * GameFactory.GetInstance ().rotateBallPos.y);
		float v3 = Mathf.Sqrt(vect3.x*vect3.x + vect3.z*vect3.z);

		//球面角速度
		BallModel ballModel = GameFactory.GetInstance ().ballDic [0].GetComponent<Ball> ().ballModel;

		// Unit direction of the ball's current lineDirection, read before it is overwritten below.
		// A zero lineDirection makes lineSpeed return 0, and these ratios are then non-finite.
		float lsx = ballModel.lineDirection.x / Formula.lineSpeed (ballModel.lineDirection);	//球线速度平行于X轴大小
		float lsz = ballModel.lineDirection.z / Formula.lineSpeed (ballModel.lineDirection);	//球线速度平行于Z轴大小

		//正赛
		if (GameFactory.GetInstance ().rotateBallPos.y >= 0) {
			// Compares the centre speed v3 with the surface speed r1·R. For example, r1 = 10 and R
			// = 0.5 give 5, so v3 = 7 takes this first branch with Config.k1 and Config.k2. The
			// equality test below is an exact float comparison.
			if (v3 > r1 * Config.ballDiameter / 2) {
				ballModel.insideLineDirection = new Vector3 (vect3.x, 0, vect3.z);
				// lineDirection is the launch velocity plus k1·R·r1 along (lsx, lsz).
				// angularVerticalTotal stays unconverted until further down.
				ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + Config.k1 * Config.ballDiameter / 2 * r1 * lsx, 0, ballModel.insideLineDirection.z + Config.k1 * Config.ballDiameter / 2 * r1 * lsz);
				ballModel.angularVerticalTotal = Config.k2*Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2) + r1;
			} else if (v3 == r1 * Config.ballDiameter / 2) {
				ballModel.insideLineDirection = new Vector3 (vect3.x, 0, vect3.z);
				ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x +Config.k3* Config.ballDiameter / 2 * r1 * lsx, 0, ballModel.insideLineDirection.z +Config.k3* Config.ballDiameter / 2 * r1 * lsz);
				ballModel.angularVerticalTotal = Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2) + Config.k3*r1;
			} else if (v3 < r1 * Config.ballDiameter / 2) {
				ballModel.insideLineDirection = new Vector3 (vect3.x, 0, vect3.z);
				ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + Config.k5*Config.ballDiameter / 2 * r1 * lsx, 0, ballModel.insideLineDirection.z + Config.k5*Config.ballDiameter / 2 * r1 * lsz);
				ballModel.angularVerticalTotal = Config.k5*Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2) + r1;
			}
			// The forward spin direction equals the previous travel direction, and the reverse
			// branch stores its negation. dragAngularSpeed measures the angle between motion and
			// this vector to choose its friction.
			ballModel.angularVerticalVect3 =  new Vector3(lsx,0,lsz);
		} 
		else//反赛
		{
			// Reverse branch: r1 is scaled to 70%, the base velocity is scaled by Config.k8, and
			// the spin term uses Config.k6.
			r1 *= 0.7f;
			ballModel.insideLineDirection = new Vector3 (vect3.x, 0, vect3.z);
			ballModel.lineDirection = new Vector3 (Config.k8*ballModel.insideLineDirection.x + Config.k6 * Config.ballDiameter / 2 * r1 * lsx, 0, Config.k8*ballModel.insideLineDirection.z + Config.k6 * Config.ballDiameter / 2 * r1 * lsz);
			ballModel.angularVerticalTotal = Config.k7 * Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2) + r1;
			ballModel.angularVerticalVect3 =  new Vector3(-lsx,0,-lsz);
		}

		// Converts r1 to degrees and multiplies by fixTime, so r1 = π with fixTime 0.02 gives 3.6.
		// dragAngularSpeed reads angularVerticalType to pick its branch and does not change it.
		ballModel.angularVertical = r1 * 180.0f / Mathf.PI * Config.fixTime;
		if (ballModel.angularVertical >= 0) {
			ballModel.angularVerticalType = true;
		} else {
			ballModel.angularVerticalType = false;
		}

		// Stored in unconverted units. dragAngularSpeed's reverse branch scales it into a
		// step-count threshold.
		ballModel.angularVerticalInitial = r1;
		ballModel.angularHorizontal = r2 * 180.0f / Mathf.PI * Config.fixTime;
		ballModel.angularVerticalTotal = ballModel.angularVerticalTotal * 180.0f / Mathf.PI * Config.fixTime;
		Formula.angularRotaton(ballModel,vect3, GameFactory.GetInstance().rotateBallPos.x, GameFactory.GetInstance().rotateBallPos.y);
	}

	/// <summary>
	/// Runs one friction step for a rolling ball. First it slows insideLineDirection according to
	/// the angle between motion and angularVerticalVect3, and according to whether the centre
	/// outruns the surface. It then updates r1 for the new speed, rebuilds lineDirection and
	/// angularVerticalTotal, and converts both angles back.
	/// </summary>
	public static void dragAngularSpeed(BallModel ballModel){
		// Inverse of startAngularSpeed's conversion: 3.6 with fixTime 0.02 gives π.
		float r1 = ballModel.angularVertical * Mathf.PI / 180.0f / Config.fixTime; //球心初速度


		float v3 = Mathf.Sqrt (ballModel.insideLineDirection.x * ballModel.insideLineDirection.x + ballModel.insideLineDirection.z * ballModel.insideLineDirection.z);
		// lineSpeed truncates to four decimals, so a tiny velocity such as (0.00005, 0, 0) has
		// length 0 and this ratio becomes +Infinity. Only infinite results are replaced, by ±1.
		float v3x =ballModel.insideLineDirection.x / Formula.lineSpeed (ballModel.insideLineDirection);		//球线速度平行于X轴大小
		if (float.IsNegativeInfinity (v3x)) { //处理除数为0的情况
			v3x = -1;
		} else if (float.IsPositiveInfinity (v3x)) {
			v3x = 1;
		}
		float v3z =ballModel.insideLineDirection.z / Formula.lineSpeed (ballModel.insideLineDirection);	//球线速度平行于Z轴大小
		if (float.IsNegativeInfinity (v3z)) { //处理除数为0的情况
			v3z = -1;
		} else if (float.IsPositiveInfinity (v3z)) {
			v3z = 1;
		}

	
		// Cosine of the angle between the travel and spin directions in the x–z plane. Rounding
		// can push it slightly past ±1, where Math.Acos returns NaN, hence the clamps.
		double a1 = (ballModel.insideLineDirection.x * ballModel.angularVerticalVect3.x + ballModel.insideLineDirection.z * ballModel.angularVerticalVect3.z) / 
			(Mathf.Sqrt(ballModel.insideLineDirection.x *ballModel.insideLineDirection.x + ballModel.insideLineDirection.z * ballModel.insideLineDirection.z)
				*
				Mathf.Sqrt(ballModel.angularVerticalVect3.x *ballModel.angularVerticalVect3.x + ballModel.angularVerticalVect3.z * ballModel.angularVerticalVect3.z));
		if (a1 > 1) {
			a1 = 1;
		}
		if (a1 < -1) {
			a1 = -1;
		}

		// In degrees, 0 means spin along the motion and 180 means spin against it. Below 90 is
		// treated as rolling with the spin, 179 and above as directly opposed, and anything
		// between as opposed.
		double a2 = Math.Acos(a1) * 180 / Math.PI;
		// When the centre is faster than the surface, it loses slide plus roll friction per step
		// along its own direction; when the speeds are equal it loses roll friction only. For
		// example, a combined friction of 0.5 with fixTime 0.02 removes 0.01 of speed per step.
		if (a2 < 90) { //角速度和线速度同向，顺滚，滚动摩擦加滑动摩擦
			if (v3 > Mathf.Abs (r1) * Config.ballDiameter / 2) {
				ballModel.insideLineDirection = new Vector3 (ballModel.insideLineDirection.x - (Config.slideFriction + Config.rollFriction) * Config.fixTime * v3x, 0, ballModel.insideLineDirection.z - (Config.slideFriction + Config.rollFriction) * Config.fixTime * v3z);
			} else if (v3 == Mathf.Abs (r1) * Config.ballDiameter / 2) {
				ballModel.insideLineDirection = new Vector3 (ballModel.insideLineDirection.x - Config.rollFriction * Config.fixTime * v3x, 0, ballModel.insideLineDirection.z - Config.rollFriction * Config.fixTime * v3z);
			} else if (v3 < Mathf.Abs (r1) * Config.ballDiameter / 2) { //小于这种情况先处理成顺滚，滚动摩擦，再加
				// When the surface outruns the centre, speed is added along angularVerticalVect3
				// at twice the roll-friction rate.
				ballModel.insideLineDirection = new Vector3 (ballModel.insideLineDirection.x + 2 * Config.rollFriction * Config.fixTime * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z + 2 * Config.rollFriction * Config.fixTime * ballModel.angularVerticalVect3.z);
			}
		} else if (a2 >= 179) { //180度，逆滚，滚动摩擦，滑动摩擦
			ballModel.insideLineDirection = new Vector3 (ballModel.insideLineDirection.x - (Config.rollFriction + Config.slideFriction) * Config.fixTime * v3x, 0, ballModel.insideLineDirection.z - (Config.rollFriction + Config.slideFriction) * Config.fixTime * v3z);
		} else { //逆滚，滚动摩擦
			ballModel.insideLineDirection = new Vector3 (ballModel.insideLineDirection.x - Config.rollFriction * Config.fixTime * v3x, 0, ballModel.insideLineDirection.z - Config.rollFriction * Config.fixTime * v3z);
		}

		// Speed after friction; the spin update below compares against this new value.
		v3 = Mathf.Sqrt (ballModel.insideLineDirection.x * ballModel.insideLineDirection.x + ballModel.insideLineDirection.z * ballModel.insideLineDirection.z);

		// lineChange is 0 while waitLineTime is positive, which removes the spin term from
		// lineDirection in every branch that multiplies by it. v1AngularMethod sets waitLineTime
		// to 0.2.
		float lineChange = 1;
		if (ballModel.waitLineTime > 0) {
			lineChange = 0;
		}
	
		// Forward branch. The outer sub-cases step r1 and snap it to v3/R once r1·R crosses v3.
		if (ballModel.angularVerticalType) { //顺旋转
			if (v3 > Mathf.Abs (r1) * Config.ballDiameter / 2) {
				// r1 gains (slide − roll)·fixTime/R per step. After the snap, the total equals
				// lineDirection's speed divided by R.
				r1 = r1 + (Config.slideFriction-Config.rollFriction) * Config.fixTime / (Config.ballDiameter / 2);//打球线速度比旋转线速度大，滚动摩擦准备，打球线速度比旋转线速度小，逆着滚，滚动摩擦增大
				if (v3 <= r1 * Config.ballDiameter / 2) { //完成滚动，打球线加旋线为一起的线
					r1 = v3 / (Config.ballDiameter / 2);
					ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + lineChange * Config.k3 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z + lineChange * Config.k3 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.z);
					ballModel.angularVerticalTotal = Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2);
				} else {
					ballModel.angularVerticalTotal = Config.k2*v3 / (Config.ballDiameter / 2) + r1;
					ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + lineChange * Config.k1 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z + lineChange * Config.k1 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.z);

				}
			} else if (v3 == Mathf.Abs (r1) * Config.ballDiameter / 2) {
				// Speeds match exactly, so spin is cleared, both k3 terms vanish and lineDirection
				// equals insideLineDirection.
				r1 = 0;
				ballModel.angularVerticalTotal = v3 / (Config.ballDiameter / 2) + Config.k3*r1;
				ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + lineChange * Config.k3 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z + lineChange * Config.k3 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.z);

			} else if (v3 < Mathf.Abs (r1) * Config.ballDiameter / 2) {
				// r1 loses 1.9·slideFriction·fixTime/R per step and snaps to v3/R once r1·R falls
				// to v3.
				r1 = r1 - (1.8f+0.1f) * Config.slideFriction * Config.fixTime / (Config.ballDiameter / 2); //打球线速度比旋转线速度大，滑动摩擦准备；打球线速度比旋转线速度小，顺着滚，滑动摩擦减小
				if (v3 >= r1 * Config.ballDiameter / 2) { //完成滚动，打球线加旋线为一起的线
					r1 = v3 / (Config.ballDiameter / 2);
					ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + lineChange * Config.k3 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z + lineChange * Config.k3 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.z);
					ballModel.angularVerticalTotal = Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2);
				} else {
					ballModel.angularVerticalTotal = Config.k5*v3 / (Config.ballDiameter / 2) + r1;
					ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x + lineChange * Config.k6 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z + lineChange * Config.k6 * Config.ballDiameter / 2 * r1 * ballModel.angularVerticalVect3.z);
				}
			}
			ballModel.angularVertical = r1 * 180.0f / Mathf.PI * Config.fixTime;
			// Values up to 0.08 are cleared, which includes any negative value. The forward branch
			// therefore never stores reverse spin.
			if (ballModel.angularVertical <= 0.08f) {
				ballModel.angularVertical = 0;
			}
		} else { //旋转角速度和线速度反向，最终结果是反向旋转或不旋转

			if (r1 < 0) {//按原摩擦顺着滚
				// Number of steps needed to remove |r1| at collideForce/R·fixTime per step. For
				// example, |r1| = 4 at a rate of 0.1 gives 40.
				float timeShunXuan = Mathf.Abs (r1) / (Config.collideForce / (Config.ballDiameter / 2) * Config.fixTime);
               
				// The threshold is 1.25·|angularVerticalInitial|, so an initial -20 gives 25 and
				// the 40 steps above take this branch. That branch adds (roll + slide)·fixTime/R
				// to r1 and takes roll friction from the centre. Otherwise spin drops to zero at
				// once and lineDirection becomes k5 times the centre velocity.
				if (timeShunXuan > Mathf.Abs (ballModel.angularVerticalInitial) / 80.0f * 100.0f) {
					r1 = r1 + (Config.rollFriction+Config.slideFriction) / (Config.ballDiameter / 2) *  Config.fixTime; //基本达到线速度等于角速度，减小逆着角速度
					ballModel.insideLineDirection = new Vector3 (ballModel.insideLineDirection.x - Config.rollFriction * Config.fixTime * v3x, 0, ballModel.insideLineDirection.z - Config.rollFriction * Config.fixTime * v3z);
					ballModel.lineDirection = new Vector3 (Config.k8*ballModel.insideLineDirection.x + Config.k6 * Mathf.Abs (r1) * (Config.ballDiameter / 2) * ballModel.angularVerticalVect3.x, 0, Config.k8*ballModel.insideLineDirection.z + Config.k6 * Mathf.Abs (r1) * (Config.ballDiameter / 2) * ballModel.angularVerticalVect3.z);
					ballModel.angularVerticalTotal = Config.k7*Formula.lineSpeed (ballModel.insideLineDirection) / (Config.ballDiameter / 2) + r1;
					ballModel.angularVertical = r1 * 180.0f / Mathf.PI * Config.fixTime;
				} else if (timeShunXuan <= Mathf.Abs (ballModel.angularVerticalInitial) / 80.0f * 100.0f) {
					r1 = 0;
					ballModel.angularVertical = 0;
					ballModel.lineDirection = new Vector3 (Config.k5 *ballModel.insideLineDirection.x, 0, Config.k5*ballModel.insideLineDirection.z);
					ballModel.angularVerticalTotal = Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2);
				}
			} else if (r1 > 0) {//按原摩擦反着滚
				r1 = r1 - (Config.slideFriction - Config.rollFriction) * Config.fixTime;
				ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x +lineChange*  Config.k6 * Mathf.Abs (r1) * ballModel.angularVerticalVect3.x, 0, ballModel.insideLineDirection.z +lineChange*  Config.k6 * Mathf.Abs (r1) * ballModel.angularVerticalVect3.z);
				ballModel.angularVerticalTotal = Config.k5*Formula.lineSpeed (ballModel.insideLineDirection) / (Config.ballDiameter / 2) + Config.k6 *r1/ (Config.ballDiameter / 2);
				ballModel.angularVertical = r1 * 180.0f / Mathf.PI * Config.fixTime;

			} else {//按原摩擦顺着滚
				r1 = 0;
				ballModel.angularVertical = 0;
				ballModel.lineDirection = new Vector3 (ballModel.insideLineDirection.x, 0, ballModel.insideLineDirection.z);
				ballModel.angularVerticalTotal = Formula.lineSpeed (ballModel.lineDirection) / (Config.ballDiameter / 2);
			}
		}
		// Applies the same degrees-times-fixTime conversion to whichever branch set the total.
		ballModel.angularVerticalTotal = ballModel.angularVerticalTotal * 180.0f / Mathf.PI * Config.fixTime;


	}

	/// <summary>
	/// r1 and r2 are the offset's unit components, and each is guarded so that a zero component
	/// yields 0 without dividing. vx and vz hold vect3.z and vect3.x, swapped.
	/// </summary>
	public static void angularRotaton(BallModel ballModel,Vector3 vect3,float rotatePosX,float rotatePosY){
		float r1=rotatePosY == 0 ? 0 : rotatePosY / Mathf.Sqrt (rotatePosX * rotatePosX + rotatePosY * rotatePosY);
		float r2 = rotatePosX == 0 ? 0 : rotatePosX / Mathf.Sqrt (rotatePosX * rotatePosX + rotatePosY * rotatePosY);
		float vx = vect3.z;
		float vz = vect3.x;
		// Algebraically r8 reduces to r1·vz/s and r9 to −r1·vx/s, where s = √(vx²+vz²), while r10
		// reduces to −r2. The stored axis is therefore (r1·vect3.z/s, −r2, −r1·vect3.x/s), which
		// has length 1 for any nonzero offset. The horizontal velocity must be nonzero.
		float r8 = vz*(r1-vx*vx*(r1-1)/(vx*vx+vz*vz))/Mathf.Sqrt(vx*vx+vz*vz)+vx*vx*vz*(r1-1)/Mathf.Pow(Mathf.Sqrt(vx*vx+vz*vz),3);
		float r9 = -(vx*(r1-vz*vz*(r1-1)/(vx*vx+vz*vz)))/Mathf.Sqrt(vx*vx+vz*vz)-vx*vz*vz*(r1-1)/Mathf.Pow(Mathf.Sqrt(vx*vx+vz*vz),3);
		float r10 = -(vx*vx*r2)/(vx*vx+vz*vz)-vz*vz*r2/(vx*vx+vz*vz);
		float x = -r9;
		float y = r10;
		float z = -r8;
		r8 = r8 / (Mathf.Sqrt(r8 *r8 +r9*r9 + r10*r10));
		r9 = r9 / (Mathf.Sqrt(r8 *r8 +r9*r9 + r10*r10));
		r10 = r10 / (Mathf.Sqrt(r8 *r8 +r9*r9 + r10*r10));
		// Example: vect3 = (0,0,2) with offset (0,1) gives the axis (1,0,0), at right angles to
		// travel along z. It uses x, y and z as captured before the normalisation lines.
		ballModel.angularRotate = new Vector3 (x, y, z);
		ballModel.angularSpeed = Mathf.Sqrt (rotatePosX*rotatePosX + rotatePosY*rotatePosY);
	}

	//用于碰撞时计算角旋转方向
	public static void v1AngularMethod(float v1x,float v1y,float v2x,float v2y,float x1,float x2,float z1,float z2,BallModel ballModel1,BallModel ballModel2){
		// Collision that carries spin. A ball with negative angularVertical enters the impact with
		// 80% of its insideLineDirection instead of the given velocity. The velocities then follow
		// the same steps as v1xxMethod and its siblings, and ball 1's spin is split along the same
		// axes. Ball 2 only gets a new lineDirection.
		if (ballModel1.angularVertical < 0) {
			v1x = 0.8f*ballModel1.insideLineDirection.x;
			v1y = 0.8f*ballModel1.insideLineDirection.z;
		}
		if (ballModel2.angularVertical <0) {
			v2x = 0.8f*ballModel2.insideLineDirection.x;
			v2y = 0.8f*ballModel2.insideLineDirection.z;
		}
		float sina = (float)sinaMethod (x1, x2, z1, z2);
		float cosa = (float)cosaMethod (x1, x2, z1, z2);
		float v2n = v2nMethod (v2x, cosa, v2y, sina);
		float v1nn = v1nnMethod (v1x,v1y,v2x,v2y,x1,x2,z1,z2);
		float v2nn = v2nnMethod (v1x, v1y, v2x, v2y, x1, x2, z1, z2);
		float v1t = v1tMethod (v1x, sina, v1y, cosa);
		float v2t = v2tMethod (v2x, sina, v2y, cosa);
		float tempV1t = v1tMethod (v1x, sina, v1y, cosa);
		float tempV2t = v2tMethod (v2x, sina, v2y, cosa);
		float v1xx = v1nn*cosa - tempV1t*sina;
		float v1zz = v1nn*sina + tempV1t*cosa;
		float v2xx = v2nn*cosa - tempV2t*sina;
		float v2zz = v2nn*sina + tempV2t*cosa;
		// Spin surface speed |ω|·R along angularVerticalVect3, split into normal and tangential
		// parts. Example: 3.6 with fixTime 0.02 and R = 0.5 gives 1.571; with direction (1,0,0)
		// and the 0.6/0.8 pair this becomes 0.94 normal and −1.26 tangential.
		float v1nQieDu = Mathf.Abs(ballModel1.angularVertical * Mathf.PI / 180.0f / Config.fixTime) * (Config.ballDiameter/2) * ballModel1.angularVerticalVect3.x * cosa
					+ Mathf.Abs(ballModel1.angularVertical * Mathf.PI / 180.0f / Config.fixTime) * (Config.ballDiameter/2 )* ballModel1.angularVerticalVect3.z * sina;
		float v1tQieDu = -Mathf.Abs(ballModel1.angularVertical * Mathf.PI / 180.0f / Config.fixTime) * (Config.ballDiameter/2) * ballModel1.angularVerticalVect3.x * sina
					+ Mathf.Abs(ballModel1.angularVertical * Mathf.PI / 180.0f / Config.fixTime) * (Config.ballDiameter/2) * ballModel1.angularVerticalVect3.z * cosa; 
		float v1nQieDu1 = 0;
		float v1tQieDu1 = 0;
		if (ballModel1.angularVertical >= 0) {
			// Forward spin passes on 10% of both parts, while reverse spin passes on 50% of the
			// normal part and 40% of the tangential part.
			v1nQieDu1 = v1nQieDu * 0.1f;
			v1tQieDu1 = v1tQieDu * 0.1f;
		} else {
			v1nQieDu1 = v1nQieDu*0.5f;
			v1tQieDu1 = v1tQieDu*0.4f;
		}

		float v1xt =  v1nQieDu1 * cosa - v1tQieDu1 * sina;
		float v1zt = v1nQieDu1 * sina + v1tQieDu1 * cosa;

		// Forward spin: the centre takes the impact velocity and the spin keeps 90% of its size.
		// waitLineTime is set to 0.2, and lineDirection adds the spin share at once.
		if (ballModel1.angularVertical >= 0) {
			ballModel1.insideLineDirection = new Vector3 (v1xx, 0, v1zz);
			ballModel1.angularVertical = 0.9f*Mathf.Abs (ballModel1.angularVertical);
			ballModel1.waitLineTime = 0.2f;
			ballModel1.lineDirection = new Vector3 (ballModel1.insideLineDirection.x + v1xt, 0,ballModel1.insideLineDirection.z + v1zt);
		} else if (ballModel1.angularVertical < 0) {
			// Reverse spin: angularVertical becomes the length of the spin share and
			// angularVerticalVect3 becomes its unit direction, so the stored spin is non-negative
			// afterwards.
			ballModel1.angularVertical = Mathf.Sqrt (v1xt * v1xt + v1zt * v1zt);
			ballModel1.insideLineDirection = new Vector3 (v1xx, 0, v1zz);
			ballModel1.lineDirection = new Vector3 (ballModel1.insideLineDirection.x, 0, ballModel1.insideLineDirection.z);
			ballModel1.angularVerticalVect3 = new Vector3 ( v1xt / ballModel1.angularVertical, 0, v1zt / ballModel1.angularVertical);
		}

		ballModel2.lineDirection = new Vector3 (v2xx, 0, v2zz);
	}

	//返回库边碰撞后的线速度修正值
	public static float arcCollidePoint(float ballX,float ballZ,float vx,float vz,TableEdgeType tableEdgeType){
		// Intersects the ball's path with a curved cushion, modelled as x = a·w² + b·w + c in w =
		// −z. The path and eight lines parallel to it across the ball's width are tested.
		// Crossings inside the edge's z band are kept, and the one nearest the ball wins.
		float targetX = 0;
		float targetZ = 0;
		// |vz| / |v|, the cosine between the path and the z axis; vx = 3 and vz = 4 give 0.8. Edge
		// types not listed below leave a, b and c at 0.
		float cosa = 1.0f / Mathf.Sqrt(1 + vx/vz * (vx/vz));
		float a=0,b=0,c=0;
		float h = 0;
		switch (tableEdgeType) {
		case TableEdgeType.ArcTopLeft:
			a = 8.0721f; b = 8.7957f; c = 3.6662f; break;
		case TableEdgeType.ArcTopRight:
			a = 8.0721f; b = -8.7957f; c = 3.6662f; break;
		case TableEdgeType.ArcBottomLeft:
			a = -8.0721f; b = -8.7957f; c = -3.6662f; break;
		case TableEdgeType.ArcBottomRight:
			a = -8.0721f; b = 8.7957f; c = -3.6662f; break;
		case TableEdgeType.ArcLeftTopTop:
			a = -18.3224f; b = -25.7977f; c = -7.8121f; break;
		case TableEdgeType.ArcLeftTopBottom:
			a = 19.9711f; b = 27.2398f; c = 9.3344f; break;
		case TableEdgeType.ArcLeftBottomTop:
			a = -19.9711f; b = -27.2398f; c = -9.3344f; break;
		case TableEdgeType.ArcLeftBottomBottom:
			a = 18.3224f; b = 25.7977f; c = 7.8121f; break;
		case TableEdgeType.ArcRightTopTop:
			a = -18.3224f; b = 25.7977f; c = -7.8121f; break;
		case TableEdgeType.ArcRightTopBottom:
			a = 19.9711f; b = -27.2398f; c = 9.3344f; break;
		case TableEdgeType.ArcRightBottomTop:
			a = -19.9711f; b = 27.2398f; c = -9.3344f; break;
		case TableEdgeType.ArcRightBottomBottom:
			a = 18.3224f; b = -25.7977f; c = 7.8121f; break;
		}
		List<Vector2> resList = new List<Vector2> ();
		// A path parallel to z is the line x = ballX, so the method solves a·w² + b·w + (c −
		// ballX) = 0.
		if (vx == 0 && vz != 0) {
			float d = a;
			float e = b;
			float g = c - ballX;
			//球心及周边点
			float rr1 = 0.25f * (Config.ballDiameter / 2);
			float rr2 = 0.5f * (Config.ballDiameter / 2);
			float rr3 = 0.75f * (Config.ballDiameter / 2);
			float rr4 = 1.0f * (Config.ballDiameter / 2);
			// Adding rr to the constant term solves for x = ballX − rr. g1..g8 cover both sides in
			// quarter-radius steps, giving nine lines in all.
			float g1 = c - ballX + rr1;
			float g2 = c - ballX + rr2;
			float g3 = c - ballX + rr3;
			float g4 = c - ballX + rr4;
			float g5 = c - ballX - rr1;
			float g6 = c - ballX - rr2;
			float g7 = c - ballX - rr3;
			float g8 = c - ballX - rr4;
			resList = pointCollision(d, e, g, a, b, c, resList);
			resList = pointCollision(d, e, g1, a, b, c, resList); 
			resList = pointCollision(d, e, g2, a, b, c, resList); 
			resList = pointCollision(d, e, g3, a, b, c, resList); 
			resList = pointCollision(d, e, g4, a, b, c, resList); 
			resList = pointCollision(d, e, g5, a, b, c, resList); 
			resList = pointCollision(d, e, g6, a, b, c, resList); 
			resList = pointCollision(d, e, g7, a, b, c, resList); 
			resList = pointCollision(d, e, g8, a, b, c, resList); 
		} else if (vx != 0 && vz == 0) {
			float f = -ballZ;
			float f1 = -ballZ + 0 * (Config.ballDiameter / 2);
			float f2 = -ballZ + 0 * (Config.ballDiameter / 2);
			float f3 = -ballZ + 0 * (Config.ballDiameter / 2);
			float f4 = -ballZ + 1 * (Config.ballDiameter / 2);
			float f5 = -ballZ - 0 * (Config.ballDiameter / 2);
			float f6 = -ballZ - 0 * (Config.ballDiameter / 2);
			float f7 = -ballZ - 0 * (Config.ballDiameter / 2);
			float f8 = -ballZ - 1 * (Config.ballDiameter / 2);
			resList.Add (new Vector2 ((a * f * f + b * f + c), -(f)));
			resList.Add (new Vector2 ((a * f1 * f1 + b * f1 + c), -(f1)));
			resList.Add (new Vector2 ((a * f2 * f2 + b * f2 + c), -(f2)));
			resList.Add (new Vector2 ((a * f3 * f3 + b * f3 + c), -(f3)));
			resList.Add (new Vector2 ((a * f4 * f4 + b * f4 + c), -(f4)));
			resList.Add (new Vector2 ((a * f5 * f5 + b * f5 + c), -(f5)));
			resList.Add (new Vector2 ((a * f6 * f6 + b * f6 + c), -(f6)));
			resList.Add (new Vector2 ((a * f7 * f7 + b * f7 + c), -(f7)));
			resList.Add (new Vector2 ((a * f8 * f8 + b * f8 + c), -(f8)));
		} else if (vx != 0 && vz != 0) {
			float d = a;
			float e = b + vx/vz;
			float g = c + vx/vz*ballZ-ballX;
			//周边八个圆上的点
			float rr1 = 0.25f * (Config.ballDiameter / 2) / cosa;
			float rr2 = 0.5f * (Config.ballDiameter / 2) / cosa;
			float rr3 = 0.75f * (Config.ballDiameter / 2) / cosa;
			float rr4 = 1.0f * (Config.ballDiameter / 2) / cosa;
			float g1 = c + vx/vz*ballZ-ballX+rr1;
			float g2 = c + vx/vz*ballZ-ballX+rr2;
			float g3 = c + vx/vz*ballZ-ballX+rr3;
			float g4 = c + vx/vz*ballZ-ballX+rr4;
			float g5 = c + vx/vz*ballZ-ballX-rr1;
			float g6 = c + vx/vz*ballZ-ballX-rr2;
			float g7 = c + vx/vz*ballZ-ballX-rr3;
			float g8 = c + vx/vz*ballZ-ballX-rr4;
			resList = pointCollision(d,e,g,a,b,c,resList);
			resList = pointCollision(d,e,g1,a,b,c,resList); 
			resList = pointCollision(d,e,g2,a,b,c,resList); 
			resList = pointCollision(d,e,g3,a,b,c,resList); 
			resList = pointCollision(d,e,g4,a,b,c,resList); 
			resList = pointCollision(d,e,g5,a,b,c,resList); 
			resList = pointCollision(d,e,g6,a,b,c,resList); 
			resList = pointCollision(d,e,g7,a,b,c,resList); 
			resList = pointCollision(d,e,g8,a,b,c,resList); 
		}

		float max=0;
		float min=0;

		//筛选出满足区域条件的碰撞点，取离球最近的点
		for (int i = 0; i < resList.Count; i++) {
			// Each band depends only on the edge type, and every listed band excludes z = 0. Types
			// not listed get [0, 0), which accepts nothing.
			switch (tableEdgeType) {
			case TableEdgeType.ArcTopLeft: min = (float)(0.535); max = (float)(0.635); break;
			case TableEdgeType.ArcTopRight: min = (float)(-0.635); max = (float)(-0.535); break;
			case TableEdgeType.ArcBottomLeft: min = (float)(0.535); max = (float)(0.635); break;
			case TableEdgeType.ArcBottomRight: min = (float)(-0.635); max = (float)(-0.535); break;
			case TableEdgeType.ArcLeftTopTop: min = (float)(0.635); max = (float)(0.695); break;
			case TableEdgeType.ArcLeftTopBottom: min = (float)(0.635); max = (float)(0.695); break;
			case TableEdgeType.ArcLeftBottomTop: min = (float)(0.635); max = (float)(0.695); break;
			case TableEdgeType.ArcLeftBottomBottom: min = (float)(0.635); max = (float)(0.695); break;
			case TableEdgeType.ArcRightTopTop: min = (float)(-0.695); max = (float)(-0.635); break;
			case TableEdgeType.ArcRightTopBottom: min = (float)(-0.695); max = (float)(-0.635); break;
			case TableEdgeType.ArcRightBottomTop: min = (float)(-0.695); max = (float)(-0.635); break;
			case TableEdgeType.ArcRightBottomBottom: min = (float)(-0.695); max = (float)(-0.635); break;
			}
			if (resList [i].y >= min && resList [i].y < max) {
				// (0, 0) marks that no point has been chosen yet. Later crossings replace the
				// current one only when strictly closer to the ball centre.
				if (targetX == 0 && targetZ == 0) {
					targetX = resList [i].x;
					targetZ = resList [i].y;
				} else {
					Vector3 point = new Vector3 (resList [i].x, 0, resList [i].y);
					Vector3 ball = new Vector3 (ballX, 0, ballZ);
					Vector3 target = new Vector3 (targetX, 0, targetZ);
					if ((target - ball).magnitude > (point - ball).magnitude) {
						targetX = resList [i].x;
						targetZ = resList [i].y;
					}
				}
			}
		}
		// Derivative dx/dw = 2·a·w + b at w = −targetZ. For example, a = 2, b = 1 and targetZ =
		// −0.5 give h = 3 and a result of −1/3. If no crossing was accepted, targetZ stays 0 and
		// the result is −1/b.
		h = 2 * a * - targetZ + b;
		h = -1 / h;
		return h;
	}

	//求二次方程的根并计算对应的库边坐标
	public static List<Vector2> pointCollision(float a1,float b1,float c1,float a,float b,float c,List<Vector2> list){
		// Applies the quadratic formula to a1·w² + b1·w + c1 = 0. A positive discriminant maps
		// both roots through the edge curve and appends them as (x, −w); otherwise nothing is
		// appended. The list passed in is modified and returned. For example, a1 = 1, b1 = 0 and
		// c1 = −1 add (a+b+c, −1) and (a−b+c, 1).
		float delta = b1*b1 - 4*a1*c1;
		if (delta > 0){
			float e1 = (-b1 + Mathf.Sqrt(delta)) / (2*a1);
			float e2 = (-b1 - Mathf.Sqrt(delta)) / (2*a1);
			float e3 = a*e1*e1 + b*e1 + c;
			float e4 = a*e2*e2 + b*e2 + c;
			list.Add(new Vector2(e3, -e1));
			list.Add(new Vector2(e4, -e2));
			return list;
		}
		return list;
	}

	//立方根值
	public static double nthroot(double num)
	{
		// Math.Pow returns NaN for a negative base with a fractional exponent, so the root is
		// taken on the absolute value and the sign is restored. −8 gives about −2.
		return Math.Sign(num)*Math.Pow(Math.Abs(num), 1.0/3.0);
	}

	//求线速度大小,精确至后四位小数
	public static float lineSpeed(Vector3 lineDirection){
		// Ignores y and truncates the x–z length toward zero to four decimals. (0.3, _, 0.4) gives
		// 0.5, while 0.12349 gives 0.1234. Any length below 0.0001 comes out as 0.
		float length = 0;
		if (lineDirection.x == 0 && lineDirection.z == 0) {
			
		} else {
			length = new Vector2 (lineDirection.x, lineDirection.z).magnitude;
			length = (int)(length * 10000) / 10000f;
		}
			
		return length;
	}

	//浮点数减法修正精度，精确至后四位小数
	public static float doubleSub(float x, float z){
		// Scales both operands by Config.calculation, cuts the result to a long toward zero,
		// scales back and truncates to four decimals. doubleAdd does the same.
		long a = (long)(x * Config.calculation - z * Config.calculation);
		float b = a / Config.calculation;
		b = (int)(b * 10000) / 10000f;
		return b;
	}

	//浮点数加法修正精度，精确至后四位小数
	public static float doubleAdd(float x, float z){
		long a = (long)(x * Config.calculation + z * Config.calculation);
		float b = a / Config.calculation;
		b = (int)(b * 10000) / 10000f;
		return b;
	}

	//浮点数除法修正精度，精确至后四位小数
	public static float doubleDivide(float x, float z){
		// Only the dividend is scaled, and Config.calculation is divided back out afterwards.
		long a = (long)(x*Config.calculation / z);
		float b = a / Config.calculation;
		b = (int)(b * 10000) / 10000f;
		return b;
	}

	//浮点数减法修正精度，精确至后四位小数
	public static float decimalSub(float x, float z){
		// Converting NaN, infinity or an out-of-range float to decimal throws OverflowException.
		decimal a = (decimal)x-(decimal)z;
		float b = (float)a;
		b = (int)(b * 10000) / 10000f;
		return b;
	}

	//浮点数加法修正精度，精确至后四位小数
	public static float decimalAdd(float x, float z){
		decimal a = (decimal)x+(decimal)z;
		float b = (float)a;
		b = (int)(b * 10000) / 10000f;
		return b;
	}

	//浮点数除法修正精度，精确至后四位小数
	public static float decimalDivide(float x, float z){
		// A zero divisor throws DivideByZeroException here.
		decimal a = (decimal)x/(decimal)z;
		float b = (float)a;
		b = (int)(b * 10000) / 10000f;
		return b;
	}

	public static float retainDecimal(float x){
		// Truncates toward zero to four decimals, so 1.23456 gives 1.2345 and −1.23456 gives
		// −1.2345.
		int a = (int)(x * 10000);
		float b = a / 10000f;
		return b;
	}

}
