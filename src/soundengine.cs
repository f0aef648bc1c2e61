using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class soundengine : MonoBehaviour
{
    public float StartDelay;

    private FMOD.Studio.EventInstance eventInstance;


	/// <summary>
	/// FMOD event path; it can be overridden per instance in the Inspector.
	/// </summary>
	public string SoundEvent = "event:/Atmo/Atmo";
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SetAudioCycle());
    }

    /// <summary>
    /// Waits StartDelay seconds, then starts the event once at the world origin.
    /// </summary>
    IEnumerator SetAudioCycle()
    {
        yield return new WaitForSeconds(StartDelay);
        eventInstance = FMODUnity.RuntimeManager.CreateInstance(SoundEvent);
        eventInstance.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(new Vector3(0, 0, 0)));
        eventInstance.start();
    }

    // Stops and frees the event when the object goes, so it doesn't play on after a scene change.
    void OnDestroy()
    {
        eventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        eventInstance.release();
    }
}
