/*
 * Drives the pause and title screen through Time.timeScale and two curtain images. The game starts
 * frozen at scale 0. Return or a left click resumes it, hides the title and slides the curtains
 * apart. Cancel during play shows the title and closes the curtains, and Cancel while frozen
 * quits. Opening and closing each stop the other coroutine if its flag shows it still running. The
 * scale goes back to 0 only when closing finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuHandler : MonoBehaviour
{
    public Image title;
    public Image curtain_Left;
    public Image curtain_Right;
    public float curtainMoveDistance;
    public float curtainMoveSpeed;
    private Vector2 curtain_Left_Position_Origin;
    private Vector2 curtain_Right_Position_Origin;
    private bool isOpeningCurtain;
    private bool isClosingCurtain;
    private Coroutine openCurtainsRoutine;
    private Coroutine closeCurtainsRoutine;

    private void Awake()
    {
        Time.timeScale = 0f;

        // These starting spots are the closed positions: opening moves each curtain
        // curtainMoveDistance outward from here, and closing returns it.
        curtain_Left_Position_Origin = curtain_Left.transform.position;
        curtain_Right_Position_Origin = curtain_Right.transform.position;
    }

    void Update()
    {
        // Check to see if player pressed cancel, if so either pause the game or, if already paused, quit the game
        if (Input.GetButtonDown("Cancel"))
        {
            // The scale stays 1 until the curtains have shut, so a Cancel pressed mid-close takes
            // this branch rather than quitting.
            if(Time.timeScale == 1)
            {
                PauseGame();
            }
            else
            {
                Application.Quit();
            }
        }

        // Check to see if player pressed enter or clicked the mouse, if so, continue game if paused
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0))
        {
            // This is ignored during play, and also while the curtains are still closing, since
            // the scale is 1 then.
            if(Time.timeScale == 0)
            {
                ContinueGame();
            }
        }
    }

    private void ContinueGame()
    {
        // The scale must be 1 before OpenCurtains starts, because its steps use Time.deltaTime,
        // which is zero while frozen.
        Time.timeScale = 1;
        title.enabled = false;
        if (isClosingCurtain)
        {
            if (closeCurtainsRoutine != null)
            {
                StopCoroutine(closeCurtainsRoutine);
            }
            isClosingCurtain = false;
        }
        openCurtainsRoutine = StartCoroutine(OpenCurtains());
    }

    private void PauseGame()
    {
        title.enabled = true;
        if (isOpeningCurtain)
        {
            if (openCurtainsRoutine != null)
            {
                StopCoroutine(openCurtainsRoutine);
            }
            isOpeningCurtain = false;
        }
        closeCurtainsRoutine = StartCoroutine(CloseCurtains());
    }

    private IEnumerator OpenCurtains()
    {
        isOpeningCurtain = true;

        // Only the left curtain's x decides when to stop; the right curtain takes the same-sized
        // steps toward its mirrored target.
        while (curtain_Left.transform.position.x > curtain_Left_Position_Origin.x - curtainMoveDistance)
        {
            curtain_Left.transform.position = Vector3.MoveTowards(curtain_Left.transform.position, new Vector3(curtain_Left_Position_Origin.x - curtainMoveDistance, curtain_Left.transform.position.y, curtain_Left.transform.position.z), curtainMoveSpeed * Time.deltaTime);
            curtain_Right.transform.position = Vector3.MoveTowards(curtain_Right.transform.position, new Vector3(curtain_Right_Position_Origin.x + curtainMoveDistance, curtain_Right.transform.position.y, curtain_Right.transform.position.z), curtainMoveSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        isOpeningCurtain = false;
    }

    private IEnumerator CloseCurtains()
    {
        isClosingCurtain = true;

        while (curtain_Left.transform.position.x < curtain_Left_Position_Origin.x)
        {
            // Closing steps are eight times the opening speed: with speed 100, a curtain moves 800
            // units per second.
            curtain_Left.transform.position = Vector3.MoveTowards(curtain_Left.transform.position, new Vector3(curtain_Left_Position_Origin.x, curtain_Left.transform.position.y, curtain_Left.transform.position.z), curtainMoveSpeed * 8 * Time.deltaTime);
            curtain_Right.transform.position = Vector3.MoveTowards(curtain_Right.transform.position, new Vector3(curtain_Right_Position_Origin.x, curtain_Right.transform.position.y, curtain_Right.transform.position.z), curtainMoveSpeed * 8 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        isClosingCurtain = false;
        // Freezing only after the curtains shut lets the close animation run on a nonzero
        // deltaTime.
        Time.timeScale = 0f;
    }

}
