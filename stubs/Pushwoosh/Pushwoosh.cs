// Stand-in for the Pushwoosh push-notification SDK: holds its three settings; registers nothing.
using UnityEngine;

public class Pushwoosh : MonoBehaviour
{
	public static bool disabled;
	public static string APP_CODE;
	public static string GCM_PROJECT_NUMBER;
}
