/*
 * Scrolls the view when the mouse sits within 15 pixels of a screen edge. Each frame, Update sets
 * one static flag per direction from the cursor position and the camPos limits, then moves camPos
 * and the four game-camera transforms together by the same step. Up and down change z; left and
 * right change x; y never changes. Start must run first so the limits for level 5 are set and the
 * four named target objects are looked up.
 */
using UnityEngine;

public class ScrollNav : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and rewritten every frame in Update, so a value lasts one frame. In
    /// a corner, two flags (for example up and left) can be true at once, giving a diagonal move.
    /// </summary>
    public static bool scrollUp = false;
    public static bool scrollLeft = false;
    public static bool scrollRight = false;
    public static bool scrollDown = false;

    /// <summary>
    /// Its position is the one checked against the limits; the four camera transforms below are
    /// only moved, never checked.
    /// </summary>
    public Transform camPos;


    /// <summary>
    /// Scales the per-second step: each move is 0.1 * speed units per second, so speed 1 gives 0.1
    /// units per second.
    /// </summary>
    public float speed = 1;

    Vector3 scrollUpTarget;
    Vector3 scrollDownTarget;
    Vector3 scrollLeftTarget;
    Vector3 scrollRightTarget;

    float getX;
    float getY;
    float getZ;

    public Transform gameCamIsoL;
    public Transform gameCamIsoR;
    public Transform gameCamUp;
    public Transform gameCamDefault;

    /// <summary>
    /// These stay at the float default of 0 unless the level is 5. At other levels, up works only
    /// while z &lt; 0, down only while z &gt; 0, left only while x &gt; 0 and right only while x
    /// &lt; 0.
    /// </summary>
    float upLimit;
    float downLimit;
    float leftLimit;
    float rightLimit;

	// Use this for initialization
	void Start ()
    {
        // Only level 5 has scroll limits.
        print("level = " + FightModeScript.level);
        if (FightModeScript.level == 5)
        {
            upLimit = 7; leftLimit = -18; rightLimit = 30; downLimit = -22;
        }

        // GameObject.Find returns null when no object has this name, so reading .transform then
        // throws and the remaining lookups are skipped.
        scrollUpTarget = GameObject.Find("UpTarget").transform.position;
        scrollDownTarget = GameObject.Find("DownTarget").transform.position;
        scrollLeftTarget = GameObject.Find("LeftTarget").transform.position;
        scrollRightTarget = GameObject.Find("RightTarget").transform.position;
    }

    void Update()
    {
        if (Input.mousePosition.y > Screen.height - 15)
        {
            if (camPos.position.z < upLimit)
                scrollUp = true;
            else
                scrollUp = false;
        }
        else
            scrollUp = false;

        // Screen.width - Screen.width + 15 is just 15, so this tests for the left 15-pixel strip.
        if (Input.mousePosition.x < Screen.width - Screen.width + 15)
        {
            if (camPos.position.x > leftLimit)
                scrollLeft = true;
            else
                scrollLeft = false;
        }
        else
            scrollLeft = false;


        if (Input.mousePosition.x > Screen.width - 15)
        {
            // The limit is checked before the move, so the camera can pass rightLimit by up to one
            // frame's step.
            if (camPos.position.x < rightLimit)
               scrollRight = true;
            else
               scrollRight = false;
        }
        else
            scrollRight = false;

        // Screen.height - Screen.height + 15 is 15, the bottom strip.
        if (Input.mousePosition.y < Screen.height - Screen.height + 15)
        {
            if (camPos.position.z > downLimit)
               scrollDown = true;
            else
               scrollDown = false;
        }
        else
            scrollDown = false;


        // Makes movement frame-rate independent. At 60 fps with speed 1, deltaTime is about
        // 0.0167, so one frame moves 0.1 * 0.0167 ≈ 0.00167 units.
        float finalSpeed = speed * Time.deltaTime;

        if (scrollUp)
        {
            // getX and getY only carry the unchanged axes of camPos into the new vector.
            getX = camPos.position.x;
            getY = camPos.position.y;
            print("Scroll Up");
            camPos.position = new Vector3 (getX, getY, camPos.position.z + 0.1f * finalSpeed);

            // Each camera keeps its own x and y and gets the same z offset as camPos, so the
            // cameras stay at fixed offsets from camPos.
            gameCamIsoL.position = new Vector3(gameCamIsoL.position.x, gameCamIsoL.position.y, gameCamIsoL.position.z + 0.1f * finalSpeed);
            gameCamIsoR.position = new Vector3(gameCamIsoR.position.x, gameCamIsoR.position.y, gameCamIsoR.position.z + 0.1f * finalSpeed);
            gameCamUp.position = new Vector3(gameCamUp.position.x, gameCamUp.position.y, gameCamUp.position.z + 0.1f * finalSpeed);
            gameCamDefault.position = new Vector3(gameCamDefault.position.x, gameCamDefault.position.y, gameCamDefault.position.z + 0.1f * finalSpeed);

        }


        if (scrollDown)
        {
            getX = camPos.position.x;
            getY = camPos.position.y;
            print("Scroll Down");
            camPos.position = new Vector3(getX, getY, camPos.position.z - 0.1f * finalSpeed);

            gameCamIsoL.position = new Vector3(gameCamIsoL.position.x, gameCamIsoL.position.y, gameCamIsoL.position.z - 0.1f * finalSpeed);
            gameCamIsoR.position = new Vector3(gameCamIsoR.position.x, gameCamIsoR.position.y, gameCamIsoR.position.z - 0.1f * finalSpeed);
            gameCamUp.position = new Vector3(gameCamUp.position.x, gameCamUp.position.y, gameCamUp.position.z - 0.1f * finalSpeed);
            gameCamDefault.position = new Vector3(gameCamDefault.position.x, gameCamDefault.position.y, gameCamDefault.position.z - 0.1f * finalSpeed);

        }

        if (scrollRight)
        {
            // For sideways moves, y and z are kept and only x shifts.
            getZ = camPos.position.z;
            getY = camPos.position.y;
            print("Scroll Right");
            camPos.position = new Vector3(camPos.position.x + 0.1f * finalSpeed, getY, getZ);

            gameCamIsoL.position = new Vector3(gameCamIsoL.position.x + 0.1f * finalSpeed, gameCamIsoL.position.y, gameCamIsoL.position.z);
            gameCamIsoR.position = new Vector3(gameCamIsoR.position.x + 0.1f * finalSpeed, gameCamIsoR.position.y, gameCamIsoR.position.z);
            gameCamUp.position = new Vector3(gameCamUp.position.x + 0.1f * finalSpeed, gameCamUp.position.y, gameCamUp.position.z);
            gameCamDefault.position = new Vector3(gameCamDefault.position.x + 0.1f * finalSpeed, gameCamDefault.position.y, gameCamDefault.position.z);

        }


        if (scrollLeft)
        {
            getZ = camPos.position.z;
            getY = camPos.position.y;
            print("Scroll Left");
            camPos.position = new Vector3(camPos.position.x - 0.1f * finalSpeed, getY, getZ);

            gameCamIsoL.position = new Vector3(gameCamIsoL.position.x - 0.1f * finalSpeed, gameCamIsoL.position.y, gameCamIsoL.position.z);
            gameCamIsoR.position = new Vector3(gameCamIsoR.position.x - 0.1f * finalSpeed, gameCamIsoR.position.y, gameCamIsoR.position.z);
            gameCamUp.position = new Vector3(gameCamUp.position.x - 0.1f * finalSpeed, gameCamUp.position.y, gameCamUp.position.z);
            gameCamDefault.position = new Vector3(gameCamDefault.position.x - 0.1f * finalSpeed, gameCamDefault.position.y, gameCamDefault.position.z);
        }

    }

}
