/*
 * Returns a random integer between min and max, both inclusive.
 */
using UnityEngine;

public class TGUnityUtilities : MonoBehaviour {
	
	public static int RandomNumber(int min,int max)
	{
		int count = min;
		while(true)
		{
			count = Random.Range(min, max + 1);
			if(count <= max )
			break;
		}
		
		return count;
	}
}
