/*
 * Data component holding two flags and a color index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerContr : MonoBehaviour
{
	public bool top;
	public bool collOn;
	public int color_N;
}
