/*
 * Calls a method by name on a GameObject after a delay, with no argument or one float, string,
 * bool or GameObject argument. Each Delay call creates a fresh GameObject carrying a Delayer,
 * starts the matching Wait coroutine on it, and schedules that helper object for destruction after
 * the same time. The coroutine waits with WaitForSeconds, then forwards the call through
 * SendMessage, so the target's method is found by its string name when the delay ends.
 */
using UnityEngine;
using System.Collections;

public class Delayer : MonoBehaviour
{
	/// <summary>
	/// The coroutine runs on the helper object rather than on go, so go's own coroutines and
	/// enabled state do not drive the timer.
	/// </summary>
	IEnumerator Wait(float time, GameObject go, string function)
	{   
		yield return new WaitForSeconds(time);
		go.SendMessage(function);
	}
	
	/// <summary>
	/// These overloads differ only in the argument type that SendMessage hands to the receiving
	/// method as its single parameter.
	/// </summary>
	IEnumerator Wait(float time, GameObject go, string function, float value)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, value);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, string value)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, value);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, bool value)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, value);
	}
	
	IEnumerator Wait(float time, GameObject go, string function, GameObject gameObject)
	{ 
		yield return new WaitForSeconds(time);
		go.SendMessage(function, gameObject);
	}
	
	public static void Delay(float time, GameObject go, string function)
	{
		Delayer delayer = new GameObject().AddComponent<Delayer>();
		delayer.StartCoroutine( delayer.Wait(time, go, function) );
		// Each helper serves exactly one call and is never reused, so repeated Delay calls create
		// separate objects.
		Destroy(delayer.gameObject, time);
	}
	
	public static void Delay(float time, GameObject go, string function, float value)
	{
		Delayer delayer = new GameObject().AddComponent<Delayer>();
		delayer.StartCoroutine( delayer.Wait(time, go, function, value) );
		Destroy(delayer.gameObject, time);
	}
	 
	public static void Delay(float time, GameObject go, string function, string value)
	{
		Delayer delayer = new GameObject().AddComponent<Delayer>();
		delayer.StartCoroutine( delayer.Wait(time, go, function, value) );
		Destroy(delayer.gameObject, time);
	}
	
	public static void Delay(float time, GameObject go, string function, bool value)
	{
		Delayer delayer = new GameObject().AddComponent<Delayer>();
		delayer.StartCoroutine( delayer.Wait(time, go, function, value) );
		Destroy(delayer.gameObject, time);
	}
	
	public static void Delay(float time, GameObject go, string function, GameObject gameObject)
	{
		Delayer delayer = new GameObject().AddComponent<Delayer>();
		delayer.StartCoroutine( delayer.Wait(time, go, function, gameObject) );
		Destroy(delayer.gameObject, time);
	}
}
