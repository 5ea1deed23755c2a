/*
 * Orbits a camera rig around the player. Each LateUpdate puts the rig 7 units above the player.
 * Pitch and yaw come from mouse edge scrolling or the second gamepad stick, and F5 swaps between
 * these modes along with their inversion flags. The child camera slides along its local z as pitch
 * changes. The Camera Snap button eases the rig to the player's facing and the camera to its
 * default pose, with free rotation paused meanwhile.
 */
using UnityEngine;
using System.Collections;






public class PlayerCamera : MonoBehaviour
{
	public GameObject TEMPTEXTBOX;//Testing -----------------------------------------


	public bool MOUSE = true;
	public bool INVERSE_H = true;
	public bool INVERSE_V = true;

	Transform player;
	Transform myCamera;
	Transform playerDir;
	Vector3 rotMove;
	Transform focusPoint;
	Transform camPosFocus;
	bool canFreeRotate = true;
	bool snapping;

	float snapSpeed = 0.002f;

	Vector3 clampRotX = new Vector3(-40, 0, 60);
	Vector3 clampCamZ = new Vector3(6, -13, -7);
	Vector2 rotSpeedMouse = new Vector2(600f, 400f);
	Vector2 rotSpeedGamepad = new Vector2(200f, 150f);

	Vector3 camPosDefault = new Vector3(0f, 0f, -13f);
	Quaternion camRotDefault = Quaternion.Euler(5f, 0f, 0f);



	void Start ()
	{
		player = GameObject.Find("Player").transform;
		myCamera = Camera.main.transform;
		playerDir = transform.Find("Player Direction");
		rotMove = transform.eulerAngles;
		rotMove.x = Mathf.DeltaAngle(0f, rotMove.x);
	}



	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.F5))
		{
			if(MOUSE)
			{
				MOUSE = false;
				INVERSE_H = false;
				INVERSE_V= false;
			}
			else
			{
				MOUSE = true;
				INVERSE_H = true;
				INVERSE_V = true;
			}
		}


		//===============================================

		if(canFreeRotate)
		{
			float horRot = 0f;
			float verRot = 0f;

			if(MOUSE)
			{
				Vector3 mousePos = Input.mousePosition;
				// Maps the cursor to 0 at the centre and 1 at an edge, subtracts 0.5, then scales.
				// At a side edge rotX is 0.5*600 = 300 degrees per second, falling to 0 at the
				// quarter-width line, so only the outer quarters turn the view.
				float rotX = ((Mathf.Abs((mousePos.x / Screen.width * 2) - 1)) - 0.5f) * rotSpeedMouse.x;
				float rotY = ((Mathf.Abs((mousePos.y / Screen.height * 2) - 1)) - 0.5f) * rotSpeedMouse.y;

				// Ignores cursor positions outside the window.
				Rect rec = new Rect(1, 1, Screen.width - 1, Screen.height - 1);

				if(rec.Contains(mousePos))
				{
					if(mousePos.x < Screen.width / 4)
					{
						horRot = rotX;
					}
					if(mousePos.x > Screen.width - Screen.width / 4)
					{
						horRot = -rotX;
					}
					
					if(mousePos.y < Screen.height / 4)
					{
						verRot = -rotY;
					}
					if(mousePos.y > Screen.height - Screen.height / 4)
					{
						verRot = rotY;
					}
				}
			}
			else
			{
				horRot = Input.GetAxis("Horizontal2") * rotSpeedGamepad.x;
				verRot = Input.GetAxis("Vertical2") * rotSpeedGamepad.y;
			}


			if(INVERSE_H)
			{
				horRot = -horRot;
			}
			if(INVERSE_V)
			{
				verRot = -verRot;
			}

			//===============================================

			Vector3 temp = myCamera.localPosition;

			// Sets the dolly from last frame's pitch. At pitch 60, z = -7/60*60 - 13 = -20; at
			// pitch -40, z = 6/-40*-40 - 13 = -7. At exactly 0 neither branch runs, so z is left
			// unchanged.
			if(rotMove.x > 0)
			{
				temp.z = ((clampCamZ.z / clampRotX.z) * rotMove.x) + clampCamZ.y;
			}
			if(rotMove.x < 0)
			{
				temp.z = ((clampCamZ.x / clampRotX.x) * rotMove.x) + clampCamZ.y;
			}

			myCamera.localPosition = temp;

			//===============================================
			
			rotMove += new Vector3(verRot * Time.deltaTime, horRot * Time.deltaTime, 0f);
			rotMove.x = Mathf.Clamp (rotMove.x, clampRotX.x, clampRotX.z);
			transform.eulerAngles = rotMove;
			
			//Snapping
			if(Input.GetButtonDown("Camera Snap"))
			{
				StartCoroutine(SnapToDefault());
			}
		}
	}



	/// <summary>
	/// playerDir copies only the rig's yaw, so directions transformed through it stay level.
	/// </summary>
	void LateUpdate ()
	{
		//Follow player position
		transform.position = new Vector3(player.position.x, player.position.y + 7f, player.position.z);

		//Clear the horizontal orbit
		playerDir.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
	}



	/// <summary>
	/// The snapping flag rejects overlapping snaps. Free rotation stays off through the snap and
	/// for a further 0.1 s.
	/// </summary>
	IEnumerator SnapToDefault ()
	{
		if(snapping)
		{
			yield break;
		}

		snapping = true;
		canFreeRotate = false;

		yield return StartCoroutine(Snap(camPosDefault, camRotDefault, snapSpeed, true));
		yield return new WaitForSeconds(0.1f);

		canFreeRotate = true;
		snapping = false;
	}

	/// <summary>
	/// Eases to the default pose first, then moves the camera in world space to the player's
	/// LookPoint, aimed at the NPC focus point. Unlike SnapToDefault, it leaves canFreeRotate
	/// false.
	/// </summary>
	IEnumerator SnapToInteract ()
	{
		if(snapping)
		{
			yield break;
		}

		snapping = true;

		camPosFocus = player.Find("LookPoint");
		focusPoint = GameObject.Find("NPC/FocusPoint").transform;

		canFreeRotate = false;

		yield return StartCoroutine(Snap(camPosDefault, camRotDefault, snapSpeed, true));

		Quaternion camRotFocus = Quaternion.LookRotation(focusPoint.position - camPosFocus.position);
		yield return StartCoroutine(Snap(camPosFocus.position, camRotFocus, snapSpeed, false));

		snapping = false;
	}



	IEnumerator Snap (Vector3 camEndPos, Quaternion camEndRot, float sp, bool isLocal)
	{
		float elapsedTime = 0f;

		//Get Origins
		Quaternion rotStart = transform.rotation;
		Quaternion rotEnd = player.rotation;
		Vector3 camStartPos = isLocal ? myCamera.localPosition : myCamera.position;
		Quaternion camStartRot = isLocal ? myCamera.localRotation : myCamera.rotation;

		// The duration is snapSpeed times the rig-to-player angle in degrees, so 90 degrees takes
		// 0.18 s. With no angle it uses ten times the camera's travel distance, so 5 units takes
		// 0.1 s. With neither, the loop is skipped.
		sp *= (Quaternion.Angle (rotStart, rotEnd) > 0) ? Quaternion.Angle (rotStart, rotEnd) : Vector3.Distance(camStartPos, camEndPos) * 10;

		while(elapsedTime < sp)
		{
			elapsedTime += Time.deltaTime;
			transform.rotation = Quaternion.Slerp(rotStart, rotEnd, elapsedTime / sp);
			// Rebuilds the rotation with zero roll so that the slerp never tilts the horizon.
			transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0f);

			if(isLocal)
			{
				myCamera.localPosition = Vector3.Lerp(camStartPos, camEndPos, elapsedTime / sp);
				myCamera.localRotation = Quaternion.Slerp(camStartRot, camEndRot, elapsedTime / sp);
			}
			else
			{
				myCamera.position = Vector3.Lerp(camStartPos, camEndPos, elapsedTime / sp);
				myCamera.rotation = Quaternion.Slerp(camStartRot, camEndRot, elapsedTime / sp);
			}

			yield return null;
		}

		// rotMove is synced so free rotation resumes from the snapped view instead of jumping
		// back. Pitch is read as -180..180, so a small negative pitch is not clamped to 60.
		rotMove = transform.eulerAngles;
		rotMove.x = Mathf.DeltaAngle(0f, rotMove.x);
	}
}
