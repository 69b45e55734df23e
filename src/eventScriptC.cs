/*
 * Holds empty event hooks and plays a given clip through this object's AudioSource.
 */
using UnityEngine;

public class eventScriptC : MonoBehaviour
{
	
	void Start()
	{
		
	}

	void Update()
	{
	
	}

	void PrintEvent(int num)
	{
	}
	void PlayAudio(AudioClip aud)
    {
        GetComponent<AudioSource>().clip = aud;
        GetComponent<AudioSource>().Play();
    }
}
