// Stand-in for the Everyplay SDK: it records no video. It keeps whether it is recording, the
// metadata it was handed and what it was asked to show or play, and logs each call.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public static bool IsRecording { get; private set; }
	public static Dictionary<string, object> Metadata { get; } = new Dictionary<string, object>();
	public static int SharingModalsShown { get; private set; }
	public static int RecordingsPlayed { get; private set; }

	public static void StartRecording()
	{
		IsRecording = true;
		Debug.Log("Everyplay: StartRecording");
	}

	public static void StopRecording()
	{
		IsRecording = false;
		Debug.Log("Everyplay: StopRecording");
	}

	public static void SetMetadata(string key, object value)
	{
		Metadata[key] = value;
		Debug.Log("Everyplay: SetMetadata " + key + " = " + value);
	}

	public static void ShowSharingModal()
	{
		SharingModalsShown++;
		Debug.Log("Everyplay: ShowSharingModal");
	}

	public static void PlayLastRecording()
	{
		RecordingsPlayed++;
		Debug.Log("Everyplay: PlayLastRecording");
	}
}
