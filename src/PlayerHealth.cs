/*
 * Tracks the player's health, plays footstep and hit sounds, and draws the immediate-mode HUD
 * along with the level-completed, level-failed, quit and pause dialogs. Damage arrives through
 * AdjustPlayerHealth. Update turns zero health into the failed state. OnGUI reads four state flags
 * on each GUI event to decide which dialogs to draw. OnQuitMission, OnPauseMission and the
 * mission-over methods set those flags, and the quit and pause paths also freeze time; the dialog
 * buttons set the time scale back to 1 before loading a scene or clearing the flags. Pausing,
 * failing or completing a level disables the on-screen joystick, button and aim components, and
 * only the pause menu's Resume button turns them back on.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerHealth : MonoBehaviour
{
    public CharacterController controller;
    public AudioSource WalkFootStep;
    public AudioSource SoldierHit1;
    public AudioSource SoldierHit2;
    public AudioSource SoldierHit3;
    public float MaxHealth = 100;
    /// <summary>
    /// Drives the death check in Update, while the separate health field further down is what the
    /// HUD bar draws; AdjustPlayerHealth lowers both by the same amount.
    /// </summary>
    private float CurrentHealth;
    public float RedHitAlpha = 1;
    public Texture2D HitTexture;
    /// <summary>
    /// Opacity of the full-screen hit overlay: it is set to RedHitAlpha on a hit and lowered by
    /// elapsed time in each unpaused OnGUI call, so it drops below zero and stays invisible until
    /// the next hit.
    /// </summary>
    private float ActualHitAlpha;
    public bool LevelCompleted;
    public bool LevelFailed;
    public bool QuitMission;
    public bool PauseMission;
    public Texture2D TLevelCompleted;
    public Texture2D TLevelFailed;
    public Texture2D TQuitMission;
    public Texture2D TmainMenu;
    public Texture2D TStartAgain;
    public Texture2D TNextMission;
    public Texture2D TQuit;
    public Texture2D TContinue;
    public Texture2D TRestart;
    public Texture TXTPause;
    public Texture TXTPauseBg;
    public Texture TOption1;
    public Texture TOption2;
    public Texture TRestart1;
    public Texture TRestart2;
    public Texture TQuit1;
    public Texture TQuit2;
    public Texture TResume1;
    public Texture TResume2;
    /// <summary>
    /// Degrees of rotation for the pause backdrop; it grows by 1 on every pause dialog call, so the
    /// spin speed follows the GUI event rate rather than time.
    /// </summary>
    public float rotAngle = 0.0f;
    private Vector2 pivotPoint;
    /// <summary>
    /// Slide offsets for the pause buttons; they return to these starting values whenever the
    /// dialog is closed or its Options button is pressed, and step toward 345 and 100 while the
    /// dialog shows.
    /// </summary>
    private int pauseX = 135;
    private int pauseY = -95;
    public GUIStyle frameStyle;
    public GUISkin guiSkin;
    public float progress;
    public Vector2 sizebg = new Vector2(400, 40);
    public Vector2 sizecurrent = new Vector2(398, 36);
    public Texture2D healthBG, progressBarEmpty, progressBarFull, timeBG, caption;
    public Texture2D mainMenu;
    public GUIStyle font;
    public GameObject BTNRotate, BTNMove, BTNSecondaryZoom, BTNSecondaryFire, BTNSecondaryReload;
    public GameObject BTNPrimaryFire, BTNPrimaryReload, BTNPrimaryZoom, BTNSwapWeapon, DisableAimGUI;
    public GameObject BTNPause;
    float health;
    /// <summary>
    /// Time scale carries over across scene loads in Unity, so it is set back to 1 here; the
    /// SnipersKilled counter in PlayerPrefs is zeroed each time this component starts.
    /// </summary>
    public void Start()
    {
        Time.timeScale = 1;
        CurrentHealth = MaxHealth;
        health = 100;
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
        PlayerPrefs.SetInt("SnipersKilled", 0);
    }
    public void Update()
    {
        progress = Time.time * 0.05f;
        // Once health reaches zero this block runs every frame: it clamps both health values,
        // freezes time and raises only the failed flag, so OnGUI shows the failed dialog.
        if (CurrentHealth <= 0)
        {
            CurrentHealth = 0;
            health = 0;
            Time.timeScale = 0;
            LevelCompleted = false;
            LevelFailed = true;
            QuitMission = false;
        }
    }
    public void FixedUpdate()
    {
        // Starts the footstep clip when the controller moves faster than 2 units per second and
        // leaves it alone while it plays; the clip is not stopped when the player slows down.
        if (controller.velocity.magnitude > 2)
        {
            if (!WalkFootStep.isPlaying)
            {
                WalkFootStep.Play();
            }
        }
    }
    public void AdjustPlayerHealth(float damage)
    {
        // Damage is applied in full on every call; only the feedback below is random.
        CurrentHealth -= damage;
        health -= damage;
        // Integer Range excludes its upper bound, so this picks 0 to 4, and the flash and sound
        // fire on one hit in five.
        if (UnityEngine.Random.Range(0, 5) == 1)
        {
            ActualHitAlpha = RedHitAlpha;
            // Picks 1, 2 or 3, one value per hit clip; a clip that is already playing is not
            // restarted, so that hit stays silent.
            int i = UnityEngine.Random.Range(1, 4);
{
                if (i == 1)
                {
                    if (!SoldierHit1.isPlaying)
                    {
                        SoldierHit1.Play();
                    }
                }
                else if (i == 2)
                {
                    if (!SoldierHit2.isPlaying)
                    {
                        SoldierHit2.Play();
                    }
                }
                else if (i == 3)
                {
                    if (!SoldierHit3.isPlaying)
                    {
                        SoldierHit3.Play();
                    }
                }
            }
        }
    }
    public void OnGUI()
    {
        GUI.skin = guiSkin;
        // A completed level replaces the HUD, but the other flags are checked separately below, so
        // their dialogs can draw on top of either the HUD or the completed dialog.
        if (LevelCompleted == true)
        {
            ShowLevelCompletedDialog();
        }
        else
        {
            var oldMatrix = GUI.matrix;
            // HEALTH INFO-------------
            VirtualScreen.ComputeVirtualScreen();
            VirtualScreen.SetGuiScaleMatrix();
            // The left edge follows the swap-weapon button's texture width times 0.7, so the
            // health panel shifts with that texture's size.
            GUI.DrawTexture(new Rect(BTNSwapWeapon.GetComponent<EasyButton>().NormalTexture.width * 0.7f + 10, 0, sizebg.x + 40, sizebg.y + 6), healthBG);
            GUI.DrawTexture(new Rect(BTNSwapWeapon.GetComponent<EasyButton>().NormalTexture.width * 0.7f + 40, 5, sizebg.x, sizebg.y - 5), progressBarEmpty);
            // Bar width scales with health out of 100, clamped to 0..1; for example, health 40
            // gives 398 × 0.4 = 159.2 pixels with the default size.
            GUI.DrawTexture(new Rect(BTNSwapWeapon.GetComponent<EasyButton>().NormalTexture.width * 0.7f + 40, 8, sizecurrent.x * Mathf.Clamp01(health / 100), sizecurrent.y - 7), progressBarFull);
            GUI.DrawTexture(new Rect(BTNSwapWeapon.GetComponent<EasyButton>().NormalTexture.width * 0.7f + 10, 44, sizebg.x / 3, sizebg.y), timeBG);
            GUI.matrix = oldMatrix;
        }
        if (LevelFailed == true)
        {
            ShowLevelFailedDialog();
        }
        if (QuitMission == true)
        {
            ShowQuitMissionDialog();
        }
        if (PauseMission == true)
        {
            ShowPauseMissionDialog();
        }
        else
        {
            // While paused, no overlay is drawn and the fade halts. OnGUI can run several times
            // per frame, so the fade may go faster than one unit per second, and while time is
            // frozen deltaTime is 0, so the overlay keeps its opacity.
            ActualHitAlpha -= Time.deltaTime;
            GUI.color = new Color(1, 1, 1, ActualHitAlpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), HitTexture);
        }
    }
    /// <summary>
    /// Freezes time and raises only the quit flag; the on-screen controls stay enabled behind the
    /// dialog.
    /// </summary>
    public void OnQuitMission()
    {
        Time.timeScale = 0;
        LevelCompleted = false;
        LevelFailed = false;
        PauseMission = false;
        QuitMission = true;
    }
    /// <summary>
    /// Freezes time, raises only the pause flag and disables the movement, weapon and aim controls;
    /// the pause button itself stays enabled.
    /// </summary>
    public void OnPauseMission()
    {
        Time.timeScale = 0;
        LevelCompleted = false;
        LevelFailed = false;
        QuitMission = false;
        PauseMission = true;
        BTNRotate.GetComponent<EasyJoystick>().enable = false;
        BTNMove.GetComponent<EasyJoystick>().enable = false;
        BTNSecondaryZoom.GetComponent<EasyButton>().enable = false;
        BTNSecondaryFire.GetComponent<EasyButton>().enable = false;
        BTNSecondaryReload.GetComponent<EasyButton>().enable = false;
        BTNPrimaryFire.GetComponent<EasyButton>().enable = false;
        BTNPrimaryReload.GetComponent<EasyButton>().enable = false;
        BTNPrimaryZoom.GetComponent<EasyButton>().enable = false;
        BTNSwapWeapon.GetComponent<EasyButton>().enable = false;
        DisableAimGUI.GetComponent<Aim>().enabled = false;
    }
    public void ShowQuitMissionDialog()
    {
        GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200), TQuitMission, frameStyle);
        // Quit loads the Level1 scene with time restored.
        if (GUI.Button(new Rect(Screen.width / 2 - 140, Screen.height / 2 - 40, 120, 50), TQuit))
        {
            Time.timeScale = 1;
            Application.LoadLevel("Level1");
        }
        // Continue only clears the flags and restores time, leaving the player in the current
        // scene.
        if (GUI.Button(new Rect(Screen.width / 2 - 15, Screen.height / 2 - 40, 150, 50), TContinue))
        {
            Time.timeScale = 1;
            LevelCompleted = false;
            LevelFailed = false;
            QuitMission = false;
            PauseMission=false;
        }
        // Raises the quit flag again, then loads the menu scene with skipMainScreen set to 0.
        if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 10, 150, 50), TmainMenu))
        {
            Time.timeScale = 1;
            LevelCompleted = false;
            LevelFailed = false;
            PauseMission = false;
            QuitMission = true;
            PlayerPrefs.SetInt("skipMainScreen", 0);
            Application.LoadLevel("GUI C#");
        }
    }
    public void ShowLevelCompletedDialog()
    {
		// Runs on every GUI event while the level is completed, so the controls, including the
		// pause button, are disabled again each time.
		BTNRotate.GetComponent<EasyJoystick>().enable = false;
        BTNMove.GetComponent<EasyJoystick>().enable = false;
        BTNSecondaryZoom.GetComponent<EasyButton>().enable = false;
        BTNSecondaryFire.GetComponent<EasyButton>().enable = false;
        BTNSecondaryReload.GetComponent<EasyButton>().enable = false;
        BTNPrimaryFire.GetComponent<EasyButton>().enable = false;
        BTNPrimaryReload.GetComponent<EasyButton>().enable = false;
        BTNPrimaryZoom.GetComponent<EasyButton>().enable = false;
        BTNSwapWeapon.GetComponent<EasyButton>().enable = false;
        DisableAimGUI.GetComponent<Aim>().enabled = false;
        BTNPause.GetComponent<EasyButton>().enabled = false;
        GUI.DrawTexture(new Rect(25, Screen.height - 250, Screen.width - 50, 200), caption);
        // The label's x position comes from the caption texture's width, not from the screen
        // width.
        GUI.Label(new Rect(caption.width - 800, Screen.height - 210, 50, 50), "Well Done Marshal", font);
        if (GUI.Button(new Rect(Screen.width - 240, Screen.height - 55, 250, 58), TNextMission))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetInt("skipMainScreen", 1);

            // Raises the stored mission count to at least 1 and never lowers a higher stored
            // value.
            if (PlayerPrefs.GetInt("CompletedMissions") < 1)
                PlayerPrefs.SetInt("CompletedMissions", 1);

            Application.LoadLevel("GUI C#");
        }
    }
    public void ShowLevelFailedDialog()
    {
        BTNRotate.GetComponent<EasyJoystick>().enable = false;
        BTNMove.GetComponent<EasyJoystick>().enable = false;
        BTNSecondaryZoom.GetComponent<EasyButton>().enable = false;
        BTNSecondaryFire.GetComponent<EasyButton>().enable = false;
        BTNSecondaryReload.GetComponent<EasyButton>().enable = false;
        BTNPrimaryFire.GetComponent<EasyButton>().enable = false;
        BTNPrimaryReload.GetComponent<EasyButton>().enable = false;
        BTNPrimaryZoom.GetComponent<EasyButton>().enable = false;
        BTNSwapWeapon.GetComponent<EasyButton>().enable = false;
        DisableAimGUI.GetComponent<Aim>().enabled = false;
        BTNPause.GetComponent<EasyButton>().enabled = false;
        // Uses the same centred 300 by 200 rectangle as the quit dialog.
        GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200), TLevelFailed, frameStyle);

        if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 - 40, 150, 50), TStartAgain))
        {
            Time.timeScale = 1;
            // Start Again loads Mission2, while the pause menu's Restart loads Mission1.
            Application.LoadLevel("Mission2");
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 10, 150, 50), TmainMenu))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetInt("skipMainScreen", 0);
            Application.LoadLevel("GUI C#");
        }
    }
    public void ShowPauseMissionDialog()
    {
        // Each call slides the buttons 15 pixels: pauseX goes 135, 150, … 330, 345 and stops after
        // 14 steps, while pauseY goes from -95 to 100 in 13 steps.
        if (pauseX < 334)
            pauseX += 15;
        if (pauseY < 100)
            pauseY += 15;

        // Resume moves left as pauseX grows, while Quit and Options below move right as pauseY
        // grows.
        if (GUI.Button(new Rect(Screen.width / 2 - pauseX - 18, Screen.height / 2 - 60, 300, 50), TResume1, frameStyle))
        {
            // Resetting the offsets makes the buttons slide in again on the next pause; the
            // controls disabled by OnPauseMission are re-enabled before time resumes.
            pauseX = 135;
            pauseY = -95;
            BTNRotate.GetComponent<EasyJoystick>().enable = true;
            BTNMove.GetComponent<EasyJoystick>().enable = true;
            BTNSecondaryZoom.GetComponent<EasyButton>().enable = true;
            BTNSecondaryFire.GetComponent<EasyButton>().enable = true;
            BTNSecondaryReload.GetComponent<EasyButton>().enable = true;
            BTNPrimaryFire.GetComponent<EasyButton>().enable = true;
            BTNPrimaryReload.GetComponent<EasyButton>().enable = true;
            BTNPrimaryZoom.GetComponent<EasyButton>().enable = true;
            BTNSwapWeapon.GetComponent<EasyButton>().enable = true;
            DisableAimGUI.GetComponent<Aim>().enabled = true;
            Time.timeScale = 1;
            LevelCompleted = false;
            LevelFailed = false;
            QuitMission = false;
            PauseMission = false;
        }
        if (GUI.Button(new Rect(Screen.width / 2 - pauseX - 44, Screen.height / 2, 300, 50), TRestart1, frameStyle))
        {
            Time.timeScale = 1;
            Application.LoadLevel("Mission1");
        }
        if (GUI.Button(new Rect(Screen.width / 2 + pauseY - 16, Screen.height / 2 - 60, 300, 50), TQuit1, frameStyle))
        {
            pauseX = 135;
            pauseY = -95;
            Time.timeScale = 1;
            PlayerPrefs.SetInt("skipMainScreen", 0);
            Application.LoadLevel("GUI C#");
        }
        // Options only resets the offsets, which replays the slide-in animation.
        if (GUI.Button(new Rect(Screen.width / 2 + pauseY, Screen.height / 2, 300, 50), TOption1, frameStyle))
        {
            pauseX = 135;
            pauseY = -95;
        }

        // Rotates only the backdrop around the screen centre, then restores the matrix so the
        // title box below draws upright.
        var oldMatrix = GUI.matrix;
        pivotPoint = new Vector2(Screen.width / 2, Screen.height / 2);
        GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
        GUI.Box(new Rect(Screen.width / 2 - 110, Screen.height / 2 - 110, 220, 220), TXTPauseBg, frameStyle);
        rotAngle += 1;
        GUI.matrix = oldMatrix;

        // A zero-degree rotation leaves the restored matrix unchanged.
        GUIUtility.RotateAroundPivot(0, pivotPoint);
        GUI.Box(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 70, 140, 140), TXTPause, frameStyle);
    }



    /// <summary>
    /// Raises the completed flag but leaves the time scale as it is, unlike the quit, pause and
    /// death paths.
    /// </summary>
    public void FirstMissionOver()
    {
        LevelCompleted = true;
        LevelFailed = false;
        PauseMission = false;
        QuitMission = false;
    }
    /// <summary>
    /// Sets the same flags as FirstMissionOver.
    /// </summary>
    public void SecondMissionOver()
    {
        LevelCompleted = true;
        LevelFailed = false;
        PauseMission = false;
        QuitMission = false;
    }
}
