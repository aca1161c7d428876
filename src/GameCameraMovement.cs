/*
 * Moves the battle camera each frame. With no focus target, or in free mode, it pans from
 * screen-edge hover, axis keys or a middle-mouse drag, then clamps the pan to bounds. While battle
 * state allows, it also eases the tilt back to 60 degrees and lifts the camera to the minimum
 * height, and it zooms and orbits on input. When a focus transform is set instead, it glides to a
 * spot behind that target and clears the focus once close. Awake sets the static instance, and
 * Start reads the saved post-processing profile and movement mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.PostProcessing;

public class GameCameraMovement : MonoBehaviour {

    private Transform tr;
    /// <summary>
    /// Focus target. While it is set and freeCamera is off, Update follows it instead of reading
    /// input, and nulls it on arrival unless locked.
    /// </summary>
    public Transform centerVector;

    public static GameCameraMovement instance;

    public bool moving, rotate, zoom, freeCamera;
    private bool isRotating;

    /// <summary>
    /// Pan bounds: minX/maxX clamp world x, and minY/maxY clamp world z.
    /// </summary>
    public float maxX, minX;
    public float maxY, minY;

    public float baseSpeed = 1f;

    /// <summary>
    /// Scroll zoom stops at these heights, and minHeight is also the floor the camera eases back up
    /// to.
    /// </summary>
    public float minHeight = 9f;
    public float maxHeight = 20f;

    public float currentAngle = 45f;
    private float rotationSpeed = 45f;

    public PostProcessingProfile[] postProfiles;
    
    /// <summary>
    /// Recomputed every frame from battle state; when true, pitch and height are corrected.
    /// </summary>
    public bool isAdjusting;

    /// <summary>
    /// While true, the camera keeps gliding after the focus target and never clears it.
    /// </summary>
    public bool locked;

    public Vector3 dragPoint;
    /// <summary>
    /// 0 enables edge panning; any other value turns it off.
    /// </summary>
    public int cameraMovementType;

    Camera cam;

    void Awake ()
    {
        instance = this;
        tr = transform;
	}

    // Use this for initialization
    void Start () {
        
        cam = GetComponent<Camera>();

        // Defaults to profile 1 when nothing is saved. The value indexes postProfiles directly, so
        // it must lie within that array.
        int i = PlayerPrefs.GetInt("PostProcessing", 1);

        GetComponent<PostProcessingBehaviour>().profile = postProfiles[i];

        cameraMovementType = PlayerPrefs.GetInt("CamMove", 0);
    }
	
	// Update is called once per frame
	void Update () {
        if (!centerVector || freeCamera)
        {
            if(this.moving && !isRotating)
            {
                Vector3 dir = Vector3.zero;

                // Edge panning runs only with no axis input, movement type 0 and the middle button
                // up.
                if (Input.GetAxis("Horizontal") == 0f && Input.GetAxis("Vertical") == 0f && cameraMovementType == 0 && !Input.GetMouseButton(2))
                {

                    Vector3 viewPos = cam.ScreenToViewportPoint(Input.mousePosition);

                    dir = Vector3.zero;

                    // Viewport coordinates run 0..1, so the offset from the centre stays within
                    // ±0.5. Past ±0.485 means the cursor is in the outer 1.5% strip; for example,
                    // x 0.99 gives 0.49 and pans right.
                    if (viewPos.x - 0.5f >= 0.485f)
                    {
                        dir.x = 10f;
                    }

                    if (viewPos.x - 0.5f <= -0.485f)
                    {
                        dir.x = -10f;
                    }

                    if (viewPos.y - 0.5f >= 0.485f)
                    {
                        dir.z = 10f;
                    }

                    if (viewPos.y - 0.5f <= -0.485f)
                    {
                        dir.z = -10f;
                    }
                }
                else if (!Input.GetMouseButton(2))
                {
                    dir = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")) * 10f;
                }
                else
                {
                    // On the press frame the anchor resets, so the first drag delta is zero.
                    if (Input.GetMouseButtonDown(2))
                    {
                        dragPoint = Input.mousePosition;
                    }
                   

                    Vector3 drag = Input.mousePosition - dragPoint;

                    dragPoint = Input.mousePosition;

                    // Moves opposite to the mouse, scaled by height: the factor is 1 at y 20 and
                    // 0.5 at y 10.
                    dir = new Vector3(-drag.x, 0f, -drag.y) * (tr.position.y * 0.05f);
                }

                

                // Only the yaw is applied, so panning stays level and follows the camera's facing.
                tr.position += (Quaternion.Euler(0f, tr.eulerAngles.y, 0f) * dir) * Time.deltaTime * baseSpeed;

                // Height is left untouched by the clamp.
                tr.position = new Vector3(Mathf.Clamp(tr.position.x, minX, maxX), tr.position.y, Mathf.Clamp(tr.position.z, minY, maxY));

                isAdjusting = true;

                // Adjusting stays on after the battle ends, and turns off without control or while
                // the chosen character has an action pending.
                if (BattleManager.instance.ended)
                {
                    isAdjusting = true;
                }
                else if (!BattleManager.instance.haveControl)
                {
                    isAdjusting = false;
                }
                else if (BattleManager.instance.chosenCharacter && BattleManager.instance.chosenCharacter.chosenAction != ChosenAction.None)
                {
                    isAdjusting = false;
                }
                else
                    isAdjusting = true;

                

                if (isAdjusting)
                {
                    // Turns the pitch toward 60 degrees at up to 135 degrees per second, keeping
                    // yaw and roll.
                    if (!Mathf.Approximately(tr.eulerAngles.x, 60f))
                    {
                        tr.rotation = Quaternion.RotateTowards(tr.rotation, Quaternion.Euler(60f, tr.eulerAngles.y, tr.eulerAngles.z), 135f * Time.deltaTime);
                    }

                    

                    // Zoom steps can overshoot. At y 9.5 with minHeight 9, one step gives 8.7, and
                    // this lerp then lifts the camera back.
                    if (tr.position.y < minHeight)
                    {
                        tr.position = Vector3.Lerp(tr.position, new Vector3(tr.position.x, minHeight, tr.position.z), 5f * Time.deltaTime);
                    }
                }

                if (zoom)
                {
                    // Each frame with scroll input moves the camera 0.8 units, and the limit is
                    // checked before the step.
                    if (Input.GetAxis("Mouse ScrollWheel") > 0f && tr.position.y > minHeight) // forward
                    {
                        // ZOOM INN KAMERAN

                        tr.position = new Vector3(tr.position.x, tr.position.y - 0.8f, tr.position.z);

                    }

                    if (Input.GetAxis("Mouse ScrollWheel") < 0f && tr.position.y < maxHeight) // backwards
                    {
                        // ZOOM UT KAMERAN

                        tr.position = new Vector3(tr.position.x, tr.position.y + 0.8f, tr.position.z);
                    }
                }


                if (rotate)
                {
                    // On the press frame, the turn speed restarts at ±45, then eases toward ±90
                    // while the button is held.
                    if (Input.GetButtonDown("RotateRight"))
                    {
                        rotationSpeed = 45f;
                    }
                    
                    else if (Input.GetButtonDown("RotateLeft"))
                    {
                        rotationSpeed = -45f;
                    }

                    if (Input.GetButton("RotateRight"))
                    {
                        // Pivots around a point ahead along the view direction, at a distance
                        // equal to the current height.
                        tr.RotateAround(tr.position + tr.forward.normalized * tr.position.y, Vector3.up, rotationSpeed * Time.deltaTime);

                        // At 60 fps the factor is about 0.42, so the speed nears 90 within a few
                        // frames.
                        rotationSpeed = Mathf.Lerp(rotationSpeed, 90f, 25f * Time.deltaTime);

                        currentAngle = tr.eulerAngles.y;
                    }
                    else if (Input.GetButton("RotateLeft"))
                    {
                        tr.RotateAround(tr.position + tr.forward.normalized * tr.position.y, Vector3.up, rotationSpeed * Time.deltaTime);

                        rotationSpeed = Mathf.Lerp(rotationSpeed, -90f, 25f * Time.deltaTime);

                        currentAngle = tr.eulerAngles.y;
                    }
                }
            }
            else
                isAdjusting = false;

            
        }
        else
        {
            // Target position: the focus's x and z at the current height, pulled back along the
            // camera yaw by 0.66 × height. At height 15 that is 9.9 units behind.
            Vector3 adjusted = new Vector3(centerVector.position.x, tr.position.y, centerVector.position.z) - (Quaternion.Euler(0f, tr.eulerAngles.y, 0f) * Vector3.forward) * tr.position.y * 0.66f;

            // Keeps gliding while farther than 2 + 10% of height (3.5 at height 15); otherwise it
            // drops the focus and returns to input control.
            if (Vector3.Distance(tr.position, adjusted) > (2f + tr.position.y * 0.1f) || locked)
            {
                tr.position = Vector3.Lerp(tr.position, adjusted, 2.2f * Time.deltaTime);
            }
            else
            {
                centerVector = null;
            }
        }
	}

    /// <summary>
    /// Turns around the point axis at 135 degrees per second for about 0.67 s, stepping after each
    /// fixed update, then snaps the yaw to angle. isRotating is true across each wait, which pauses
    /// panning in Update.
    /// </summary>
    IEnumerator RotateRight (float angle, Vector3 axis)
    {
        float timeCheck = Time.time + 0.67f;

        while (Time.time < timeCheck)
        {
            isRotating = true;
            yield return new WaitForFixedUpdate();
            tr.RotateAround(axis, Vector3.up, 135f * Time.deltaTime);
            isRotating = false;
        }

        tr.rotation = Quaternion.Euler(tr.eulerAngles.x, angle, tr.eulerAngles.z);
    }

    /// <summary>
    /// Same as RotateRight, but turns the opposite way at -135 degrees per second before snapping
    /// the yaw to angle.
    /// </summary>
    IEnumerator RotateLeft (float angle, Vector3 axis)
    {
        float timeCheck = Time.time + 0.67f;

        while (Time.time < timeCheck)
        {
            isRotating = true;
            yield return new WaitForFixedUpdate();
            tr.RotateAround(axis, Vector3.up, -135f * Time.deltaTime);
            isRotating = false;
        }

        tr.rotation = Quaternion.Euler(tr.eulerAngles.x, angle, tr.eulerAngles.z);
    }
}
