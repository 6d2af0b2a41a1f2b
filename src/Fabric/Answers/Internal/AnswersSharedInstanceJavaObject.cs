/*
 * Wraps the Android Answers singleton, fetched through a static getInstance call in the
 * constructor, and forwards named log calls with an event's underlying Java object.
 */
namespace Fabric.Answers.Internal
{
	using UnityEngine;
	internal class AnswersSharedInstanceJavaObject
	{
		AndroidJavaObject javaObject;

		public AnswersSharedInstanceJavaObject()
		{
			AndroidJavaClass answers = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
			javaObject = answers.CallStatic<AndroidJavaObject>("getInstance");
		}

		public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance)
		{
			javaObject.Call(methodName, eventInstance.javaObject);
		}
	}
}
