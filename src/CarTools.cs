/*
 * Static helpers for car physics: unit conversion, sign checks and speed-based steering and power
 * curves.
 */
using UnityEngine;

public class CarTools : MonoBehaviour {
	public static float ConvertMetersPerSecondToMilesPerHour(float value){
		return value * 2.2369363f;
	}
	
	public float ConvertMilesPerHourToMetersPerSecond(float value){
		return value * 0.44704f;
	}
	
	public static bool HaveTheSameSign(float first, float second){
		if(Mathf.Sign(first) == Mathf.Sign(second)){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Above a quarter of top speed, steering is held at the minimum; below that, it rises linearly
	/// to the maximum at a standstill. With topSpeed 100, speed 10, min 10 and max 30: 10 + 0.6 ×
	/// 20 = 22.
	/// </summary>
	public static float EvaluateSpeedToTurn(float speed, float topSpeed, float minimumTurn, float maximumTurn){
		// this function evaluates how much a car can steer at a given speed
		if(speed > topSpeed / 4){
			return minimumTurn;
		} else {
			float speedFactor = 1 - (speed / (topSpeed / 4));
			return minimumTurn + (speedFactor * (maximumTurn - minimumTurn));
		}
	}

	/// <summary>
	/// Below 1 the curve falls from 10 to 1; above 1 it drops 0.9 per unit, so 2 gives 0.1.
	/// </summary>
	public static float EvaluateNormPower(float normPower){
		if (normPower < 1) {
						return 10 - normPower * 9.0f;
				} else {
			//调节AI速度
			return 1.9f - normPower * 0.9f;
				}
	}

		/// <summary>
		/// Maps angles above 300 to negative ones, for example 350 becomes -10; all other angles
		/// pass through unchanged.
		/// </summary>
		public static float ConvertAngle(float angle){
		if(angle > 300){
			angle -= 360;
		} else if (angle == 0){
			return angle;
		}
	
		return angle;

	}
}
