/*
 * An empty MonoBehaviour; attaching it adds no behaviour of its own.
 */
using UnityEngine;

public class PlaySoundRecordingGUI : MonoBehaviour {
	
}
