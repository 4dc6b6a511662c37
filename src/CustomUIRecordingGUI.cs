/*
 * An empty MonoBehaviour that declares KamcordCustomUICallbackInterface and adds no members.
 */
using UnityEngine;

public class CustomUIRecordingGUI : MonoBehaviour, KamcordCustomUICallbackInterface {

}
