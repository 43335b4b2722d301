using UnityEngine;
using System.Collections;

public class Delayer : MonoBehaviour
{
	/// <summary>
	/// One overload per argument type, since SendMessage takes a single optional argument.
	/// </summary>
	IEnumerator Wait(float time, GameObject go, string function)
	{   
		yield return new WaitForSeconds(time);
		// With the default SendMessage options, Unity logs an error if no component on go has a
		// method with this name.
		go.SendMessage(function);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, float mean)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, mean);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, string mean)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, mean);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, bool mean)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, mean);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, GameObject gameObject)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, gameObject);
	}
	
	/// <summary>
	/// Each call makes its own hidden host object, so any caller can delay without a MonoBehaviour
	/// of its own; the host is destroyed after the same delay.
	/// </summary>
	public static void Delay(float time, GameObject go, string function)
	{
		Delayer waitTime = new GameObject().AddComponent<Delayer>();
		waitTime.StartCoroutine( waitTime.Wait(time, go, function) );
		Destroy(waitTime.gameObject, time);
	}
	
	public static void Delay(float time, GameObject go, string function, float mean)
	{
		Delayer waitTime = new GameObject().AddComponent<Delayer>();
		waitTime.StartCoroutine( waitTime.Wait(time, go, function, mean) );
		Destroy(waitTime.gameObject, time);
	}
	 
	public static void Delay(float time, GameObject go, string function, string mean)
	{
		Delayer waitTime = new GameObject().AddComponent<Delayer>();
		waitTime.StartCoroutine( waitTime.Wait(time, go, function, mean) );
		Destroy(waitTime.gameObject, time);
	}
	
	public static void Delay(float time, GameObject go, string function, bool mean)
	{
		Delayer waitTime = new GameObject().AddComponent<Delayer>();
		waitTime.StartCoroutine( waitTime.Wait(time, go, function, mean) );
		Destroy(waitTime.gameObject, time);
	}
	
	public static void Delay(float time, GameObject go, string function, GameObject gameObject)
	{
		Delayer waitTime = new GameObject().AddComponent<Delayer>();
		waitTime.StartCoroutine( waitTime.Wait(time, go, function, gameObject) );
		Destroy(waitTime.gameObject, time);
	}
}
