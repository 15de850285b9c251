/*
 * Drives a third-person player. Each Update reads the optional settings singletons, then runs
 * movement with the camera, vertical physics and combat, in that order. MoveControl orbits
 * CameraHolder from mouse input, places the camera with a raycast and moves the
 * CharacterController relative to the holder's yaw. Its vertical part is gravitation as
 * PhysicsControl left it on the previous frame. PhysicsControl tracks grounding and the jump and
 * double jump through jumpAnimation. BattleControl handles punch combos and LockMachine use, with
 * currentLockMachine supplied from outside; TimeForNextPunch, CreateDammageDetector and
 * DeathRegistry are public entry points for other code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float runSpeed = 5.5f;
    public float rotationSpeed = 360f;

    public float Gravity = 5f;
    public float JumpForce = 15f;

    public float CamHolderLerp = 4f;

    public float CameraRotateonSpeed = 60f;

    public float jumpAnimationSpeed = 1f;

    public float MinDistance = 3f;
    public float MaxDistance = 8f;

    public float ForceScroll = 8f;

    /// <summary>
    /// Overwritten every frame while a SettingWindow instance exists, so setting it from outside
    /// only lasts when none exists.
    /// </summary>
    public bool LockMove = false;
    public bool DialogWindowOpen = false;

    /// <summary>
    /// Enables the mid-air jump in PhysicsControl; dubleJump is the per-airtime flag that jump uses
    /// up.
    /// </summary>
    public bool dubleJumpSkull = false;

    private Settings settings;
    private SettingWindow settingWindow;

    CharacterController controller;
    Animator animator;

    SwordController swordController;

    private float HorizontalInput;
    private float VerticalInput;
    private float walkanimation;
    private float moveLock;
    private float moveSpeed;

    /// <summary>
    /// Vertical speed in units per second, added to the horizontal motion in MoveControl.
    /// </summary>
    public float gravitation;

    private bool Grounded;
    private bool dubleJump;
    private bool Attack;
    private bool death;

    public AnimationCurve JumpCurve;

    /// <summary>
    /// Jump progress from 0 to 1. A value of 1 means no jump is running; below 1, gravitation
    /// follows JumpCurve.
    /// </summary>
    private float jumpAnimation;

    Vector3 moveDirection;

    [Header("Camera")]
    public Transform CameraHolder;

    public Vector3 CameraPosition;
    public float HeightFocus;

    float SettingCameraSpeed;

    /// <summary>
    /// Current camera distance, kept between MinDistance and MaxDistance. Start sets it to the
    /// midpoint, so 3 and 8 give 5.5.
    /// </summary>
    float MaxHitDistance;

    public LayerMask CameraHitLayers;

    /// <summary>
    /// Holds the accumulated camera Euler angles, not only the starting ones, because MoveControl
    /// adds mouse input to it every frame.
    /// </summary>
    public Vector3 HolderStartRotateon;

    Camera _camera;
    [Header("BattleElement")]
    private int AttackTupe;
    private float ComboTimer;
    public float TimeForCombo;

    private bool cursorActive;

    /// <summary>
    /// Indexed by the attackTupe passed to CreateDammageDetector, so it needs an entry for every
    /// index that can be passed.
    /// </summary>
    public Vector3[] DammageTriggerSize;
    [Header("UsebleSettings")]
    public LockMachine currentLockMachine;


    void Start()
    {
        controller = GetComponentInChildren<CharacterController>();
        animator = GetComponentInChildren<Animator>();
        swordController = GetComponent<SwordController>();
        _camera = Camera.main;


        // Both singletons are optional; Update falls back when either is null.
        if(SettingWindow.instance != null)
        {
            settingWindow = SettingWindow.instance;
        }

        if(Settings.instance != null)
        {
            settings = Settings.instance;
        }

        jumpAnimation = 1f;

        cursorActive = true;

        CameraHolder.rotation = Quaternion.Euler(HolderStartRotateon);
        MaxHitDistance = MinDistance + (MaxDistance - MinDistance) / 2;
        moveSpeed = runSpeed;

        Grounded = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(settings != null)
            SettingCameraSpeed = settings._mainSpeed;
        else
            SettingCameraSpeed = 1;

        // While a SettingWindow exists, any currentWindow other than -1 locks movement, and the
        // Escape cursor toggle below is skipped entirely.
        if (settingWindow != null)
        {
            if (settingWindow.currentWindow == -1)
            {
                LockMove = false;
            }
            else
            {
                LockMove = true;
            }
        }
        else
        {
            // cursorActive starts true, so the first Escape press locks and hides the cursor.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!cursorActive)
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    cursorActive = true;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                    cursorActive = false;
                }
            }
        }

        // Order matters: MoveControl uses gravitation before PhysicsControl updates it, and
        // BattleControl reads the moveLock value MoveControl just sampled.
        MoveControl();
        PhysicsControl();
        BattleControl();
    }

    void MoveControl()
    {
        //Mover Ruch
        moveLock = animator.GetFloat("moveLock");
        // An animator moveLock of 1 or more zeroes movement input, while the camera stays
        // controllable.
        if (moveLock < 1f && LockMove == false && DialogWindowOpen == false && !death)
        {

            HorizontalInput = Input.GetAxis("HorizontalX");
            VerticalInput = Input.GetAxis("HorizontalY");
        }
        else
        {
            HorizontalInput = 0f;
            VerticalInput = 0f;
        }
        //Камера

        if (LockMove == false && DialogWindowOpen == false)
        {
            float mouseX = Input.GetAxis("Mouse X");
            float mouseY = -Input.GetAxis("Mouse Y");

            HolderStartRotateon.y += mouseX * CameraRotateonSpeed * SettingCameraSpeed * Time.deltaTime;
            HolderStartRotateon.x += mouseY * CameraRotateonSpeed * SettingCameraSpeed * Time.deltaTime;
            // Pitch is limited to -30..90 degrees; yaw is not wrapped or limited.
            HolderStartRotateon.x = Mathf.Clamp(HolderStartRotateon.x, -30f, 90f);

            CameraHolder.rotation = Quaternion.Euler(HolderStartRotateon.x, HolderStartRotateon.y, 0f);

            if (Input.GetKey(KeyCode.V))
            {
                // Zoom only works while V is held. A positive scroll shortens the distance, and
                // the clamp after it keeps it in range.
                MaxHitDistance -= Input.GetAxis("Mouse ScrollWheel") * ForceScroll * Time.deltaTime;
            }

            MaxHitDistance = Mathf.Clamp(MaxHitDistance, MinDistance, MaxDistance);
        }

        RaycastHit cameraHit;
        // Casts backward from one unit above the holder. On a hit, the camera sits 0.3 units in
        // front of the hit point, toward the player, rather than behind the obstacle.
        if(Physics.Raycast(CameraHolder.position + Vector3.up * 1f, -CameraHolder.forward, out cameraHit, MaxHitDistance, CameraHitLayers))
        {
            _camera.transform.position = cameraHit.point + CameraHolder.forward*0.3f;
        }
        else
        {
            _camera.transform.position = CameraHolder.position + Vector3.up * 1f - CameraHolder.forward * MaxHitDistance;
        }

        // The holder eases toward the player by CamHolderLerp times deltaTime of the remaining gap
        // each frame; at 60 fps with 4, that is about 6.7 percent.
        CameraHolder.transform.position = Vector3.Lerp(CameraHolder.transform.position, transform.position, CamHolderLerp * Time.deltaTime);

        _camera.transform.LookAt(transform.position + Vector3.up * HeightFocus);

        if(Attack == false)
        {
            // Only the holder's yaw is used, so camera pitch never tilts movement. While Attack is
            // true, moveDirection keeps its earlier value.
            Quaternion direction = Quaternion.AngleAxis(CameraHolder.rotation.eulerAngles.y, Vector3.up);
            moveDirection = direction * new Vector3(HorizontalInput, 0f, VerticalInput);

            // Diagonal input such as (1, 1) has length about 1.41 and is scaled down to 1, so
            // diagonals are not faster.
            if(moveDirection.magnitude > 1f)
            {
                moveDirection = moveDirection.normalized * 1f;
            }
        }
       

        moveSpeed = runSpeed;

        // The controller is disabled while MoveToPosition runs, and movement is skipped then.
        if (controller.enabled == true)
            controller.Move((moveDirection * moveSpeed + Vector3.up * gravitation) * Time.deltaTime);

        // The threshold keeps LookRotation away from a zero or near-zero vector.
        if(moveDirection.magnitude >= 0.1f)
        {
            Quaternion moveForwardControl = Quaternion.LookRotation(moveDirection);
            controller.transform.rotation = Quaternion.RotateTowards(controller.transform.rotation, moveForwardControl, rotationSpeed * Time.deltaTime);
        }

        // A 0.6-unit ray forward from one unit up fades the walk animation to zero when the player
        // faces a wall.
        if (Physics.Raycast(controller.transform.position + Vector3.up, controller.transform.forward, 0.6f))
        {
            walkanimation = Mathf.Lerp(walkanimation, 0f, 16f * Time.deltaTime);
        }
        else
        { 
            // Sums the absolute inputs and caps the result at 1, so 0.5 and 0.5 give full walk
            // speed.
            walkanimation = Mathf.Lerp(walkanimation, Mathf.Clamp01(Mathf.Abs(HorizontalInput) + Mathf.Abs(VerticalInput)), 16 * Time.deltaTime);
        }

        animator.SetFloat("Move", walkanimation);
        animator.SetBool("Ground", Grounded);
    }

    void PhysicsControl()
    {
        // The short downward ray counts the player as grounded even when the controller does not
        // report it. Landing restores the double jump and clears Attack.
        if (controller.isGrounded ||Physics.Raycast(transform.position, -Vector3.up, 0.05f))
        {
            Grounded = true;
            dubleJump = true;
            if (Attack)
            {
                Attack = false;
            }
        }
        else
        {
            if (Grounded)
            {
                // Only on the frame the ground is lost, so a fall starts from rest instead of from
                // the grounded -Gravity value.
                gravitation = 0f;
            }
            Grounded = false;
        }

        // The exact comparison holds because the step at the end clamps jumpAnimation to exactly
        // 1.
        if (jumpAnimation == 1)
        {
            if (!Grounded)
            {
                gravitation -= Gravity * Time.deltaTime;
            }
            else
            {
                gravitation = -Gravity;
            }
        }
        else
        {
            // With JumpForce 15, a curve value of 0.5 gives an upward speed of 7.5.
            gravitation = JumpForce * JumpCurve.Evaluate(jumpAnimation);
        }

        if (Input.GetKeyDown(KeyCode.Space) && !DialogWindowOpen && !death && !LockMove)
        {
            if (Grounded)
            {
                animator.SetTrigger("Jump");
                jumpAnimation = 0;
            }
            else if(dubleJump && dubleJumpSkull)
            {
                animator.SetTrigger("Jump");
                jumpAnimation = 0;
                dubleJump = false;
            }
        }

        // Advances the jump at jumpAnimationSpeed per second; with 1, a jump lasts about one
        // second.
        if(jumpAnimation < 1)
        {
            jumpAnimation += jumpAnimationSpeed * Time.deltaTime;
        }
        else
        {
            jumpAnimation = 1;
        }
    }

    void BattleControl()
    {
        //ComboController
        if (ComboTimer > 0f)
        {
            // Once the countdown passes below zero, the next frame resets it and the combo index,
            // so a late punch starts again at AttackTupe 0.
            ComboTimer -= Time.deltaTime;
        }
        else if(ComboTimer < 0f)
        {
            ComboTimer = 0f;
            AttackTupe = 0;
        }

        // Punching and unlocking both need the sword in hand, the player grounded and moveLock
        // exactly 0.
        if (swordController.SwordInHand && Grounded && moveLock == 0f && DialogWindowOpen == false && !death && !LockMove)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                animator.SetTrigger("Punch");
                // Sends the current index before advancing it.
                animator.SetInteger("AttackTupe", AttackTupe);

                if (AttackTupe <= 2)
                    AttackTupe += 1;
                else
                    AttackTupe = 0;
            }

            //Usebles
            if (currentLockMachine != null)
            {
                // The sword level must equal RequiredLevel exactly; a higher level does not work
                // either.
                if ((currentLockMachine.RequiredLevel == swordController.SwordLevel) && Input.GetKeyDown(KeyCode.E))
                {
                    if (currentLockMachine._tupe == LockMachine.Tupe.horizontal)
                    {
                        animator.SetTrigger("UnlockHorizontal");
                    }
                    else
                    {
                        animator.SetTrigger("UnlockVertical");
                    }
                    // Snaps the player to the machine's PositionPoint for the unlock animation.
                    StartCoroutine(MoveToPosition(currentLockMachine.PositionPoint.position, currentLockMachine.PositionPoint.rotation.eulerAngles));

                    // Each successful use flips Status.
                    if (currentLockMachine.Status == false)
                    {
                        currentLockMachine.Status = true;
                    }
                    else
                    {
                        currentLockMachine.Status = false;
                    }
                }
            }
        }

    }

    public void TimeForNextPunch()
    {
        // Opens the combo window; until it runs out, AttackTupe keeps advancing.
        ComboTimer = TimeForCombo;
    }

    IEnumerator MoveToPosition(Vector3 position, Vector3 Rotateon)
    {
        // The body runs at least once, then again only while both rotation and position differ
        // from the target.
        do
        {
            // The controller is disabled so the transform can be set directly without MoveControl
            // moving it at the same time.
            controller.enabled = false;
            this.transform.position = position;
            this.transform.rotation = Quaternion.Euler(Rotateon);
            Debug.Log("Корутина работает");
            yield return null;
        }
        while(this.transform.rotation.eulerAngles != Rotateon && this.transform.position != position);
        controller.enabled = true;
    }

    /// <summary>
    /// The Death trigger fires whatever value is passed, including false.
    /// </summary>
    public void DeathRegistry(bool set)
    {
        death = set;
        animator.SetTrigger("Death");
    }

    public void CreateDammageDetector(int attackTupe)
    {
        GameObject detectionTrigger = new GameObject("DetectionTrigger");
        // The trigger is created at the scene root, one unit ahead of the player, so it does not
        // follow later movement.
        detectionTrigger.transform.position = transform.position + transform.forward * 1f;

        BoxCollider col = detectionTrigger.AddComponent<BoxCollider>();
        col.isTrigger = true;

        // attackTupe must be a valid index into DammageTriggerSize.
        col.size = DammageTriggerSize[attackTupe];

        detectionTrigger.AddComponent<AttackTriggerPlayer>();
        // Copies the damage, sword level and owner into the trigger as they are at the moment of
        // the swing.
        detectionTrigger.GetComponent<AttackTriggerPlayer>().Dammage = swordController.Dammage;
        detectionTrigger.GetComponent<AttackTriggerPlayer>().swordLevel = swordController.SwordLevel;
        detectionTrigger.GetComponent<AttackTriggerPlayer>().Player = gameObject;

        // A swing that touches nothing leaves no trigger behind.
        Destroy(detectionTrigger, 0.1f);
    }
}
