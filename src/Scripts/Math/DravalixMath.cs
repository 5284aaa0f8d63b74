using System;
using UnityEngine;

public static class DravalixMath
{
	public static Vector3[] GetRadialVectors(int a_numVectors)
	{
		return GetRadialVectors(360f / a_numVectors);
	}

	public static Vector3[] GetRadialVectors(float a_degrees)
	{
		//number of vectors in the array
		int numVectors = Mathf.FloorToInt(360 / a_degrees);

		Vector3[] returnVectors = new Vector3[numVectors]; 

		//starting vector
		Vector3 currentVector = Vector3.up;

		//rotation
		Quaternion rotation = Quaternion.AngleAxis(a_degrees, Vector3.forward);

		for(int i = 0; i < numVectors; i++)
		{
			//add current vector to the array
			returnVectors[i] = currentVector;

			//rotate the vector for the next one
			currentVector = rotation * currentVector;
		}

		return returnVectors;
	}

	//the cone vectors will be the num intermediarst +2, start and end
	public static Vector3[] GetConeVectors(Vector3 a_startDirection, Vector3 a_endDirection, int a_numIntermediary)
	{
		//get the degrees we need to rotate so that after numIntermediar rotations we will have covered the span between start and end
		float totalDegreesToRotate = AngleDir(a_startDirection, a_endDirection);

		//ensure positive rotation
		if(totalDegreesToRotate < 0) totalDegreesToRotate += 360;

		//the degrees to rotate by each increment 
		float degrees = totalDegreesToRotate / (a_numIntermediary+1);

		int numVectors = a_numIntermediary + 2;

		Vector3[] returnVectors = new Vector3[numVectors]; 

		//set our current vector to the start
		Vector3 currentVector = a_startDirection;

		//rotation
		Quaternion rotation = Quaternion.AngleAxis(degrees, Vector3.forward);

		for(int i = 0; i < numVectors -1 ; i++)
		{
			returnVectors[i] = currentVector;

			currentVector = rotation * currentVector;
		}

		returnVectors[numVectors-1] = a_endDirection;

		return returnVectors;
	}
	
	public static float AngleDir(Vector3 A, Vector3 B)
	{
		float angle = Vector3.Angle(B,A);
		float sign = Mathf.Sign(Vector3.Cross(A, B).z);

		return sign*angle;
	}

	public static bool FiftyFifty()
	{
		return OneIn(2);
	}

	public static bool OneIn(int a_num)
	{
		return (UnityEngine.Random.Range(0, a_num) == 0);
	}

	public static float Rand01()
	{
		return UnityEngine.Random.Range(0f, 1f);
	}

	public static Vector3 ZeroZ(this Vector3 a_vector)
	{
		return Vector3.Scale(a_vector, new Vector3(1,1,0));
	}

	public static int GetNumberOfSetBits(int A)
	{
		A = A - ((A >> 1) & 0x55555555);
		A = (A & 0x33333333) + ((A >> 2) & 0x33333333);
		return (((A + (A >> 4)) & 0x0F0F0F0F) * 0x01010101) >> 24;
	}

	public static string  GetFormatedTimeString( int a_seconds)
	{
		TimeSpan t = TimeSpan.FromSeconds(a_seconds);
		
		return string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);

	}

	public static int RoundToNearestIncrement(int a_nearVal, int a_curValue)
	{
		if(a_curValue % a_nearVal == 0)
			return a_curValue;

		int cur = a_curValue % a_nearVal;
		
		if(cur >= a_nearVal/2)
			return (a_curValue - cur) + a_nearVal;
		
		return (a_curValue - cur);
		

	}

	public static Vector3[] GetLegacyConeVectors(Vector3 a_startDirection, Vector3 a_endDirection, int a_numIntermediary)
	{
		//get the degrees we need to rotate so that after numIntermediar rotations we will have covered the span between start and end
		float totalDegreesToRotate = LegacyAngleDir(a_startDirection, a_endDirection) + 180;

		//the degrees to rotate by each increment 
		float degrees = totalDegreesToRotate / (a_numIntermediary+1);
		
		int numVectors = a_numIntermediary + 2;
		
		Vector3[] returnVectors = new Vector3[numVectors]; 
		
		//set our current vector to the start
		Vector3 currentVector = a_startDirection;
		
		//rotation
		Quaternion rotation = Quaternion.AngleAxis(degrees, Vector3.forward);
		
		for(int i = 0; i < numVectors -1 ; i++)
		{
			returnVectors[i] = currentVector;
			
			currentVector = rotation * currentVector;
		}
		
		returnVectors[numVectors-1] = a_endDirection;
		
		return returnVectors;
	}

	public static float LegacyAngleDir(Vector3 A, Vector3 B)
	{
		Vector3 up;
		
		if(A != Vector3.up)
			up = Vector3.Cross(Vector3.up, A);
		else
			up = Vector3.right;

		float angle = Vector3.Angle(B,A);
		float sign = -1f * Mathf.Sign(Vector3.Dot(B, up));

		return sign*angle;
	}
}
