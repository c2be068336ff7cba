/*
 * Runs one skateboarding player: it reads that player's input, pushes the body along its slope,
 * snaps it onto ground found by three rays cast toward gravity, and handles jumps, rails, stunts,
 * deaths and respawns. Update runs Control and then Jump, and FixedUpdate runs RespawnCheck,
 * CharacterRotation, Movement and GroundCasting before myRB.PhysicsMove applies the result. The
 * groundStay counter, the RunButtonReleaseJump state and gravityDir are shared by most methods and
 * decide when jumps and snapping are allowed. A PlayerHandler found on the "Main" object gets this
 * runner in Start and is told about kills, respawns, checkpoints, zone entry and jumps.
 */
using DG.Tweening;

using UnityEngine;
using System.Collections.Generic;


public class Runner : MonoBehaviour
{
    public MyPhysics myRB;

    public Vector3 lookup = new Vector3(0, 1, 0);
    /// <summary>
    /// Counts fixed steps in which GroundCasting snapped the body onto ground; it is reset to 0
    /// when groundStay runs out or while groundcastOverride is set, and a value of 0 at a snap
    /// plays the landing skate sound.
    /// </summary>
    public int onGround = 0;

    public bool doubleJump = false;

    private Vector3 startPos;

    public float maxRunSpeed = 12.0f;

    /// <summary>
    /// Copy taken in Start, so KillPlayer can undo every boost that SpeedUp added to maxRunSpeed
    /// during one life.
    /// </summary>
    private float startMaxRunSpeed;

    public float deccel = 1.4f;

    /// <summary>
    /// Y position at the previous GroundCasting call; its difference from the current y tells
    /// whether the body moves along gravity.
    /// </summary>
    private float lastPoint;
    public bool singleJump = false;
    public Vector3 corrector = new Vector3();
    /// <summary>
    /// 0 means no recent ground contact; each ground contact sets it to 1, and each fixed step adds
    /// 1 until it passes groundwait and drops back to 0. Jumps test ranges such as 1 to 9, so a
    /// jump still works for a few steps after rolling off an edge: leaving ground at value 1, the
    /// steps counting 2 to 9 still allow it.
    /// </summary>
    public int groundStay;
    public float stuntBoost = 2;
    public float railBoost = 2;
    public float acceleration = 0.3f;

    public bool falling = true;

    public float jumpPower = 15;
    /// <summary>
    /// Number of fixed steps without contact after which groundStay and onGround reset to 0.
    /// </summary>
    private int groundwait = 20;

    public bool jumpButtonUp = true;
    private Vector3 velocity = new Vector3();

    private GameObject avatar;

    public bool debug;

    private int stopped = 0;

    public Vector3 addonVelocity;
    public GameObject spriteCharacter;

    private Vector2 lastPadPos = new Vector2();

    private float maxDistFromLastPadPos;

    private bool audioPlaying;
    public float InputWalkDirection;

    public bool isDead = false;
    public bool noRespawn = false;
    private bool fallThrough;

    public bool touchControl = true;
    private bool won = false;

    public int player = 1;
    public int team = 1;

    private bool stairsMode = true;
    private Collider jCollider = new Collider();

    public float transition = 0.4f;

    private GameObject resultElevatorGO;

    [HideInInspector]
    public bool trampolinHit;
    public Vector3 highestHitpoint;


    public AudioSource audioWalk;

    private float walkTimer;
    /// <summary>
    /// Jump state driven by the action button: 0 idle, 1 while the button is held (Control), 2 on
    /// the first frame after release; Jump consumes 2 and resets it to 0, so the jump fires on
    /// release rather than on press.
    /// </summary>
    public int RunButtonReleaseJump = 0;
    public Ease ease;
    public int Xdirection;
    private float speed;
    private GameObject leftBottom;
    private string verticalInput;
    private string horizontalInput;
    private string turnInput;
    private string actionInput;
    private bool accelerating = false;
    private int spawnCounter = 0;
    private GameObject tmpGO;
    private PlayerHandler playerHandler;
    private Vector3 spawnPos = Vector3.zero;
    private List<string> jumpSounds = new List<string>();
    private bool JumpLeader = false;
    /// <summary>
    /// -1 makes gravity point along negative y and the rays cast downward; 1 flips both. Jumps set
    /// y velocity to jumpPower times -gravityDir, so they always push against gravity.
    /// </summary>
    public int gravityDir = -1;
    public bool forceJump = false;
    private Vector3 startScale;
    /// <summary>
    /// 0 means no pulse; Jump sets it to 1 and Pulse advances it each fixed step until 20, then
    /// resets it.
    /// </summary>
    public int pulse = 0;
    private Color origColor;
    private bool noControl = false;
    public bool deactivated;
    LayerMask layermask1 = 512;
    LayerMask layermask2 = 32768;
    private Vector3 lastPosition = Vector3.zero;
    private List<Vector3> realVelocityList = new List<Vector3>();

    private int steps;

    private GameObject c1;
    private GameObject c2;
    private GameObject c3;

    private int killType = 0;

    public float spawnWait = -1;
    private float maxSpawnWait = 0.5f;
    public bool doRespawn = true;

    private string[] skateboards = { "skateboard1", "skateboard2" };

    private float avatarScale = 1.3f;

    /// <summary>
    /// Rays reach rayDistance plus rayDistanceAddon, 0.77 in total. A hit between 0.72 and 0.77
    /// still marks ground contact in GroundCasting but does not move the body onto the surface.
    /// </summary>
    private float rayDistance = 0.72f;
    /// <summary>
    /// Gap kept between the snapped body and the hit point: with gravityDir -1 the body is placed
    /// 0.7 above the nearest hit.
    /// </summary>
    private float boxRad = 0.7f;
    private float rayDistanceAddon = 0.05f;

    private bool joyControl = false;
    private bool showKeyhelp = false;

    private FollowSpecial characterFollow;

    public bool groundcastOverride;
    private Vector3 characterScale;
    public Vector3 lookAtOffset;

    /// <summary>
    /// Horizontal offset of the two side rays; together with the centre ray they sample ground at
    /// x-0.6, x and x+0.6.
    /// </summary>
    private Vector3 rayOffset = new Vector3(0.6f, 0, 0);

    private int startGravityDir;
    private int startXDirection;

    LayerMask layerMask;

    private GameObject groundNormalHelper;
    private int groundNormalCount = 0;

    Vector3 realVelocityNormal = new Vector3();

    /// <summary>
    /// Braking factors for Movement: index 0 (full) while groundStay is 1 to 4, index 1 (0.6) in
    /// the air or once groundStay passes 4.
    /// </summary>
    private float[] decFactor = { 1.0f, 0.6f };

    public bool stompJump;

    private TouchController touchCtrl;
    private TouchZone zone;

    private int myZoneIndex;

    private bool testMode = false;
    /// <summary>
    /// 0 when idle; a real jump sets it to 1 and FixedUpdate keeps counting until it passes 20.
    /// While it is nonzero, GroundCasting stops before snapping, so the ground just left cannot
    /// pull the body back, and CharacterRotation steers by velocity.
    /// </summary>
    private int jumpCounter = 0;

    private GameObject lookHelper;
    private Vector3 lookPositionFollow;

    private GameObject skateboard;
    private GameObject dude;
    public Material dudeMat;
    public Texture2D[] tex;

    private GameObject cleaner;
    private bool cleanerKill = false;

    GameObject cam;

    private float playerTimer = 0f;

    private GameObject level;
    private Transform trans;

    private bool wp8 = false;

    /// <summary>
    /// Average normal of the rays that hit in the last GroundCasting; zero when none hit.
    /// </summary>
    private Vector3 groundNormal;

    private Vector3 lastGroundNormal;

    public bool ramp;

    private bool countdown;

    // on rail
    private bool onRail = false;

    /// <summary>
    /// Set when boarding a rail so the next CorrectHeading turns the avatar back to zero local
    /// rotation; Stunt and KillPlayer clear it.
    /// </summary>
    private bool correctionNeeded;

    private Transform realVelTrans;

    private GameObject grind;
    private AudioSource grindSource;
    private Tween avatarTween;
    private GameObject playerDigit;

    private Vector3 targetPos;
    private Vector3 followDiff;
    private float targetRot;
    private Vector3 tmpScale;
    private int rand;
    private Vector3 myforce;
    private GameObject goExpl;
    private Vector3 cent;
    private Vector3 charaTmpScale;
    private float fallDiff;
    private RaycastHit hit;
    private float distanceToGround;
    private int hits;
    private Vector3 hitA;
    private Vector3 hitB;
    private Vector3 hitC;
    private float groundDistanceA;
    private float groundDistanceB;
    private float groundDistanceC;
    private bool trampHit;
    private bool noSound;
    private int useFactor;



    /// <summary>
    /// Order matters here: level, myRB, characterFollow and spriteCharacter must exist before
    /// SwitchGravity runs, and playerHandler is only set at the end, so nothing before it may call
    /// into the handler.
    /// </summary>
    void Start()
    {
        trans = transform;
        level = GameObject.Find("Level");
        transform.parent = level.transform;
        realVelTrans = new GameObject().transform;
        realVelTrans.parent = transform;
        groundNormalHelper = new GameObject();
        groundNormalHelper.transform.parent = transform;
        groundNormalHelper.name = "groundNormalHelper";
        groundNormalHelper.AddComponent<Gizmo>();
        if (Application.platform == RuntimePlatform.WP8Player)
        {
            wp8 = true;
        }
        // just assigning variables.
        cam = GameObject.Find("MainCamera");
        spawnWait = maxSpawnWait;
        cleaner = GameObject.Find("cleaner").gameObject;
        leftBottom = GameObject.Find("_leftBottom");
        startMaxRunSpeed = maxRunSpeed;
        // 512 default 32768 level
        layerMask = layermask1 | layermask2;
        touchCtrl = GameObject.Find("CONTROL-FREAK").GetComponent<TouchController>();
        // Going for the spawnpoints
        if (GameObject.Find("spawn" + player))
        {
            // A spawn object named "spawn" plus the player number gives start position, facing and
            // gravity; without one the current position, facing 1 and gravity -1 are used.
            startPos = GameObject.Find("spawn" + player).transform.position;
            startXDirection = GameObject.Find("spawn" + player).GetComponent<GravityDirection>().xDirection;
            startGravityDir = GameObject.Find("spawn" + player).GetComponent<GravityDirection>().startGravityDirection;
        }
        else
        { // no spawnpoints found
            startGravityDir = -1;
            startXDirection = 1;
            startPos = transform.position;
        }
        transform.position = startPos;
        if (Progress.LEVEL == 666)
        {
            resultElevatorGO = GameObject.Find("elevatorTeam" + team);
        }
        // Fetched before SwitchGravity below, which writes myRB.gravity.
        myRB = GetComponent<MyPhysics>();
        onGround = 0;
        spriteCharacter = transform.FindChild("character").gameObject;
        // Detaching and reparenting to the level stops the visual character from inheriting the
        // runner's transform; CharacterRotation and Pulse then drive its rotation and scale
        // separately.
        spriteCharacter.transform.parent = null;
        spriteCharacter.transform.parent = level.transform;
        avatar = spriteCharacter.transform.Find("avatar").gameObject;
        characterFollow = spriteCharacter.GetComponent<FollowSpecial>();
        characterScale = spriteCharacter.transform.localScale;
        dude = spriteCharacter.transform.Find("avatar/dude").gameObject;
        dude.BroadcastMessage("ChangeAvatar", SendMessageOptions.DontRequireReceiver);
        skateboard = spriteCharacter.transform.Find("avatar/skateboard").gameObject;
        grind = skateboard.transform.Find("grind").gameObject;
        grindSource = grind.GetComponent<AudioSource>();
        grindSource.playOnAwake = true;
        grind.SetActive(false);
        // Getting start scale of the skater for pulse
        startScale = spriteCharacter.transform.localScale;

        // 4 jump sounds
        jumpSounds.Add("pump01");
        jumpSounds.Add("pump02");
        jumpSounds.Add("newJumpB01");
        jumpSounds.Add("newJumpB02");

        // Name for a player has the number and team
        spriteCharacter.name = "chara " + player + " team " + team;
        // Sets gravity, collider centre and the sprite's vertical mirroring to the starting
        // gravity before the first fixed step.
        SwitchGravity(startGravityDir);
        lookHelper = new GameObject();
        lookHelper.name = "lookHelper" + player;
        lookHelper.AddComponent<Gizmo>();
        lookHelper.transform.parent = transform;
        // Touch zone per player: 1 player uses zone 0, 2 players use zones 1 and 2, 4 players use
        // zones player+2, so player 3 of 4 gets zone 5. Any other player count keeps the default
        // 0.
        if (Progress.STARTPLAYERS == 1)
        {
            myZoneIndex = 0;
        }
        else if (Progress.STARTPLAYERS == 2)
        {
            myZoneIndex = player;
        }
        else if (Progress.STARTPLAYERS == 4)
        {
            myZoneIndex = (player) + 2;
        }

        zone = touchCtrl.GetZone(myZoneIndex);
        zone.Enable();
        // Builds the axis names before Control first reads them.
        ChangeInput(player);
        BroadcastMessage("SetToNum", player);

        playerHandler = GameObject.Find("Main").GetComponent<PlayerHandler>();
        playerHandler.RegisterPlayer(this);
    }

    /// <summary>
    /// While countdown is true FixedUpdate zeroes horizontal velocity, so the player can only fall
    /// in place.
    /// </summary>
    public void StartCountDown()
    {
        BroadcastMessage("SetToNum", player);
        countdown = true;
    }

    /// <summary>
    /// Ending the countdown restarts playerTimer, so the timer that WinTeam reports counts from the
    /// start signal.
    /// </summary>
    public void EndCountDown()
    {
        BroadcastMessage("SetToNum", -1);
        countdown = false;
        playerTimer = 0;
    }

    /// <summary>
    /// Reacts only to changes for its own player number, then asks the handler whether that player
    /// uses a joystick.
    /// </summary>
    public void ReceiveControlChange(int plyr)
    {
        if (plyr == player)
        {
            var joy = playerHandler.CheckJoyControl(player);

            ChangeControl(joy);
        }
    }

    public void ChangeControl(bool joy)
    {
        joyControl = joy;

        SetKeyHelp(true);
        ChangeInput(player);
    }

    /// <summary>
    /// showKeyhelp stays true after either call, so the next real jump in Jump hides the help
    /// again.
    /// </summary>
    void SetKeyHelp(bool mymode)
    {
        showKeyhelp = true;
        if (mymode)
            BroadcastMessage("ShowKeysHelp", joyControl);
        else
            BroadcastMessage("HideKeysHelp", joyControl);
    }

    /// <summary>
    /// Control runs before Jump, so a button release that sets RunButtonReleaseJump to 2 is turned
    /// into a jump in the same frame.
    /// </summary>
    void Update()
    {
        Control();

        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            if (testMode == false)
                testMode = true;
            else
                testMode = false;
        }

        Jump();
    }

    void FixedUpdate()
    {
        // Runs before the deactivated check because KillPlayer sets deactivated and only
        // RespawnCheck clears it.
        RespawnCheck();
        if (deactivated)
            return;
        // Counts a started jump up to 20 fixed steps, then frees jumpCounter for ground snapping
        // again.
        if (jumpCounter > 0)
        {
            jumpCounter++;
        }
        if (jumpCounter > 20)
        {
            jumpCounter = 0;
        }

        playerTimer += Time.deltaTime;

        CharacterRotation();
        steps++;
        Movement();

        GroundCasting();
        // Applied after GroundCasting and before PhysicsMove, so snapping and falling still happen
        // during the countdown.
        if (countdown)
        {
            myRB.velocity.x = 0;
        }
        myRB.PhysicsMove();
        if (!wp8)
        {
            Pulse();
        }

        if (player == 1)
        {
            if (Input.GetKeyUp(KeyCode.Y))
            {
                SwitchGravity(gravityDir * -1);
            }
        }
    }

    /// <summary>
    /// Points the visual character by moving lookHelper and calling LookAt on it, and picks
    /// realVelocityNormal, the direction Movement accelerates along.
    /// </summary>
    void CharacterRotation()
    {
        // On or just off the ground, the target is the ground normal put 10 units out and turned
        // 90 degrees about z, which gives a point along the slope; lookHelper moves 20 percent of
        // the remaining gap per step, so a gap of 10 shrinks to 8, then 6.4.
        if (groundStay > 0 && groundStay < 10)
        {
            // A zero normal means no ray hit this step, so the last real normal keeps the heading
            // steady.
            if (groundNormal.magnitude == 0)
            {
                groundNormal = lastGroundNormal;
            }
            else
            {
                lastGroundNormal = groundNormal;
            }
            groundNormalHelper.transform.position = spriteCharacter.transform.position + groundNormal * 10;
            groundNormalHelper.transform.RotateAround(spriteCharacter.transform.position, new Vector3(0, 0, gravityDir), 90);
            followDiff = lookHelper.transform.position - groundNormalHelper.transform.position;
            lookHelper.transform.position -= followDiff * 0.2f;
        }
        else
        {
            // In the air the target is 10 units along the velocity, times Xdirection.
            followDiff = lookHelper.transform.position - (spriteCharacter.transform.position + myRB.velocity.normalized * 10 * Xdirection);
            lookHelper.transform.position -= followDiff * 0.2f;
        }
        Debug.DrawLine(transform.position, lookHelper.transform.position, new Color(0, 1, 1));
        spriteCharacter.transform.LookAt(lookHelper.transform.position);
        // Outside the ground window or during a jump, acceleration follows velocity; otherwise it
        // follows the direction to lookHelper, so pressing forward pushes along the slope.
        if (groundStay < 1 || groundStay > 10 || jumpCounter > 0)
        {
            realVelocityNormal = myRB.velocity.normalized;
        }
        else
        {
            realVelocityNormal = (lookHelper.transform.position - transform.position).normalized;
        }
        Debug.DrawLine(trans.position, trans.position + realVelocityNormal * 50, new Color(0, 0, 1));
        spriteCharacter.transform.localEulerAngles += lookAtOffset;
    }

    public void DeactivatePlayers()
    {
        // show prompt
        SetKeyHelp(false);
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("kill"))
        {
            KillPlayer();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.CompareTag("end"))
        {
            playerHandler.OffTheZone(player, team);
        }
        // Only hides the grind effect; onRail is cleared later by Control, Jump or KillPlayer.
        if (collider.gameObject.CompareTag("rail"))
        {
            UnRail();
        }

    }

    /// <summary>
    /// Turns the grind effect back on while still inside a rail trigger after it was hidden.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (onRail)
        {
            if (collider.gameObject.CompareTag("rail") && grind.activeSelf == false)
            {
                grind.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each tag is checked on its own, and the end zone only registers living players.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("kill"))
        {
            KillPlayer();
        }
        if (collider.gameObject.CompareTag("end"))
        {
            if (isDead == false)
            {
                playerHandler.InTheZone(player, team);
            }
        }
        // The handler stores the checkpoint per team, with the trigger's position and gravity
        // direction, and RespawnCheck later respawns there.
        if (collider.gameObject.CompareTag("checkpoint"))
        {
            collider.gameObject.GetComponent<Checkpoint>().TELLME();
            playerHandler.RegisterCheckpoint(collider.gameObject.GetComponent<Checkpoint>().checkpoint, team, (collider).transform.position, collider.gameObject.GetComponent<Checkpoint>().gravDir);
        }
        if (collider.gameObject.CompareTag("collectable"))
        {
            collider.gameObject.GetComponent<Collectable>().Collected(team);
        }
        if (collider.gameObject.CompareTag("stunt"))
        {
            Stunt(true);
            collider.gameObject.BroadcastMessage("DoTween", SendMessageOptions.DontRequireReceiver);
        }
        if (collider.gameObject.CompareTag("stuntOnly"))
        {
            Stunt(false);
        }
        if (collider.gameObject.CompareTag("rail"))
        {
            Rail();
        }
    }

    // set orientation by corrected value
    void CorrectHeading()
    {
        // Only acts once per Rail call, so repeated calls do not restart the tween.
        if (!correctionNeeded)
        {
            return;
        }

        correctionNeeded = false;
        // The running avatar tween is killed first, so two rotations do not fight over the avatar.
        avatarTween.Kill();
        avatarTween = avatar.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.InCubic);
    }



    // leave rail
    void UnRail()
    {
        grind.SetActive(false);
    }

    /// <summary>
    /// The boost stays in maxRunSpeed until KillPlayer restores startMaxRunSpeed; the notice spawns
    /// at the offset from the player, inside the level.
    /// </summary>
    void SpeedUp(Vector3 offst, float boost)
    {

        maxRunSpeed += boost;
        tmpGO = Instantiate(MaterialProvider.Instance.speedUpNotice, transform.position + offst, new Quaternion()) as GameObject;
        tmpGO.transform.parent = level.transform;
    }


    /// <summary>
    /// Landing on a rail without holding the action button kills the player; otherwise the onRail
    /// guard gives the boost and tilt once per rail.
    /// </summary>
    void Rail()
    {
        if (!accelerating)
        {
            KillPlayer();
            return;
        }
        if (onRail)
            return;
        grind.SetActive(true);
        onRail = true;
        correctionNeeded = true;
        SpeedUp(new Vector3(-2, 1, 0), railBoost);
        // Tilts the avatar 70 degrees about y, with the sign taken from
        // MathHelp.RandomDirection().
        targetRot = 70 * MathHelp.RandomDirection();
        avatarTween.Kill();
        avatarTween = avatar.transform.DOLocalRotate(new Vector3(0, targetRot, 0), 0.1f).SetEase(Ease.InCubic);
    }

    // little explosion
    void Pulse()
    {
        // Worked run: Jump sets pulse to 1; the next steps raise it to 2..9 and grow x and y scale
        // by 0.1 each time (0.8 in total), steps 10..20 shrink by 0.1 each, and at 20 the exact
        // start scale is restored, so rounding never builds up.
        if (pulse > 0)
        {

            tmpScale = spriteCharacter.transform.localScale;
            tmpScale.y = Mathf.Abs(tmpScale.y) * (gravityDir * -1);
            pulse++;
            if (pulse < 10)
            {
                tmpScale.x += 0.1f;
                tmpScale.y += 0.1f;
                spriteCharacter.transform.localScale = tmpScale;
            }
            else
            {
                tmpScale.x -= 0.1f;
                tmpScale.y -= 0.1f;
                spriteCharacter.transform.localScale = tmpScale;
                // The restore keeps the y sign tied to gravityDir, matching SwitchGravity.
                if (pulse == 20)
                {
                    tmpScale = startScale;
                    tmpScale.y *= gravityDir * -1;
                    spriteCharacter.transform.localScale = tmpScale;
                    pulse = 0;
                }

            }
        }
    }

    /// <summary>
    /// Clears correctionNeeded so a pending rail correction does not cut the stunt spin short;
    /// every stunt kills the current avatar tween before starting a new one.
    /// </summary>
    void Stunt(bool bostTrue)
    {
        correctionNeeded = false;
        // The integer overload excludes the upper bound, so rand is 0, 1 or 2: 1 and 2 spin about
        // x in opposite senses, 0 spins about y, each over transition seconds with ease.
        rand = Random.RandomRange(0, 3);
        SoundManager.Instance.BeatPlay("stunt2");
        if (bostTrue == true)
            SpeedUp(new Vector3(-2, 0, 0), stuntBoost);
        avatarTween.Kill();
        if (rand == 1)
        {
            avatarTween = avatar.transform.DOLocalRotate(new Vector3(359.9999f, 0, 0), transition).SetEase(ease);
        }
        else if (rand == 2)
        {
            avatarTween = avatar.transform.DOLocalRotate(new Vector3(-359.9999f, 0, 0), transition).SetEase(ease);
        }
        else
        {
            avatarTween = avatar.transform.DOLocalRotate(new Vector3(0, -359.9999f, 0), transition).SetEase(ease);
        }

    }

    /// <summary>
    /// Axis names follow the player number, so player 2 on keys reads "p2_horizontalKeys" and
    /// "p2_action".
    /// </summary>
    public void ChangeInput(int pl)
    {
        player = pl;
        if (joyControl)
        {
            horizontalInput = ("p" + (player) + "_horizontal");
        }
        else
        {
            horizontalInput = ("p" + (player) + "_horizontalKeys");
        }
        actionInput = ("p" + (player) + "_action");

    }

    // complete team kill by other player wins
    public void WinTeam(int tm)
    {
        // Freezes the winning team: no control, no respawn, sprite hidden, and playerTimer copied
        // into PlayerHandler.WINNINGTIME.
        if (team == tm)
        {
            Debug.Log("player " + player + " KillTeam = true");
            won = true;
            noControl = true;
            deactivated = true;
            spriteCharacter.SetActive(false);
            noRespawn = true;
            gameObject.isStatic = true;
            PlayerHandler.WINNINGTIME = playerTimer;

            Debug.Log("##########################");
            Debug.Log("TIME NEEDED: " + playerTimer);
            Debug.Log("##########################");

        }
    }

    /// <summary>
    /// Players flagged as winners are spared, and every other runner kills its own team through
    /// KillTeam.
    /// </summary>
    public void KillLoserTeams()
    {
        if (won == false)
            KillTeam(team);
    }

    // Complete team kill - used for certain obstacle
    public void KillTeam(int tm)
    {
        // noRespawn is set before KillPlayer; KillPlayer sets doRespawn back to true, but
        // RespawnCheck returns on noRespawn first.
        if (team == tm)
        {
            noRespawn = true;
            noControl = true;
            doRespawn = false;
            KillPlayer();
        }
    }

    /// <summary>
    /// Only clears the blocking flags; RespawnCheck revives a dead player on a later fixed step.
    /// </summary>
    public void RestartPlayers()
    {
        noControl = false;
        noRespawn = false;
        deactivated = false;
        cleanerKill = false;
        doRespawn = true;


    }

    /// <summary>
    /// doRespawn is set false after KillPlayer, which had just set it true, so this death waits for
    /// RestartPlayers.
    /// </summary>
    public void CleanerKill()
    {
        if (deactivated)
            return;

        cleanerKill = true;

        KillPlayer();
        doRespawn = false;

    }

    /// <summary>
    /// isDead keeps this to one run per life, and winners cannot die; the player stays dead until
    /// RespawnCheck clears isDead.
    /// </summary>
    public void KillPlayer()
    {
        if (!isDead && !won)
        {
            cam.BroadcastMessage("StartSimpleShake", SendMessageOptions.DontRequireReceiver);
            isDead = true;
            doRespawn = true;
            noControl = true;
            deactivated = true;
            UnRail();
            CorrectHeading();
            // The body is sent to the start position only when more than one player is active.
            if (playerHandler.currentPlayers > 1)
            {
                gameObject.transform.position = startPos;
            }
            onRail = false;
            correctionNeeded = false;
            collider.enabled = false;
            maxRunSpeed = startMaxRunSpeed;
            grind.SetActive(false);
            onRail = false;

            spawnWait = 0;
            characterFollow.enabled = false;
            RunButtonReleaseJump = 0;
            collider.enabled = false;

            dude = spriteCharacter.transform.Find("avatar/dude").gameObject;
            // Physics copies of the dude and skateboard fly off in place of the hidden character;
            // integer RandomRange gives each axis -5 to 4, scaled by 1000 for the dude and 1300
            // for the board.
            tmpGO = Instantiate(dude, dude.transform.position, dude.transform.rotation) as GameObject;
            tmpGO.transform.parent = null;
            tmpGO.rigidbody.isKinematic = false;
            myforce = new Vector3(Random.RandomRange(-5, 5), Random.RandomRange(-5, 5), 0);
            tmpGO.rigidbody.AddForceAtPosition(myforce * 1000, transform.position);
            tmpGO.AddComponent<MakeMeSleepy>();
            tmpGO.transform.parent = level.transform;
            tmpGO = Instantiate(skateboard, skateboard.transform.position, skateboard.transform.rotation) as GameObject;
            tmpGO.transform.parent = null;
            tmpGO.rigidbody.isKinematic = false;
            tmpGO.transform.parent = level.transform;
            myforce = new Vector3(Random.RandomRange(-5, 5), Random.RandomRange(-5, 5), 0);
            tmpGO.rigidbody.AddForceAtPosition(myforce * 1300, transform.position);
            tmpGO.AddComponent<MakeMeSleepy>();
            spriteCharacter.SetActive(false);
            SoundManager.Instance.BeatPlay("die04");
            SoundManager.Instance.BeatPlay("die06");
            // The explosion comes from Resources.Load, so "ExploNew" must exist in a Resources
            // folder.
            goExpl = Instantiate(Resources.Load("ExploNew"), transform.position, Quaternion.identity) as GameObject;
            goExpl.transform.parent = level.transform;
            playerHandler.PlayerKilled();

        }
    }

    /// <summary>
    /// Revives a dead player once the respawn timer runs out. doRespawn starts true and spawnWait
    /// starts at maxSpawnWait, so the first fixed step already respawns the player and calls
    /// AddPlayer.
    /// </summary>
    public void RespawnCheck()
    {
        if (noRespawn)

            return;

        if (!doRespawn)
        {

            return;
        }

        // Waits while the cleaner is past startPos.x minus 2: with startPos.x 10 and the cleaner
        // at 8.5, 8 < 8.5 and no respawn happens.
        if (startPos.x - 2f < playerHandler.cleaner.transform.position.x)
        {
            return;
        }

        // Vertical velocity is held at zero while waiting.
        myRB.velocity.y = 0;



        // Waits 0.5 seconds scaled by Time.timeScale after KillPlayer reset spawnWait to 0.
        spawnWait += Time.deltaTime;
        if (spawnWait >= maxSpawnWait * Time.timeScale)
        {
            RunButtonReleaseJump = 0;

            playerTimer = 0;
            playerHandler.AddPlayer();
            doRespawn = false;
            groundcastOverride = false;

            cleanerKill = false;
            spriteCharacter.SetActive(true);
            characterFollow.enabled = true;
            collider.enabled = true;

            forceJump = false;
            noControl = false;
            falling = true;
            myRB.KillSpeed();
            velocity = new Vector3();
            myRB.velocity = new Vector3();
            myRB.KillForces();
            spawnPos = Vector3.zero;
            isDead = false;
            fallThrough = false;
            deactivated = false;
            if (Progress.LEVEL == 666)
            {
                startPos = resultElevatorGO.transform.position + new Vector3(0, 12, 0);
                gameObject.transform.position = startPos;
                myRB.RBTransform.position = startPos;

            }
            else
            {
                if (!won)
                {

                    // Both the transform and myRB.RBTransform are moved, 5 units off the
                    // checkpoint, and gravity switches to the checkpoint's stored direction.
                    if (playerHandler.CheckpointAvailable(team) == true)
                    {
                        gameObject.transform.position = playerHandler.RequestCheckpoint(team) + new Vector3(0, 5, 0);
                        myRB.RBTransform.position = playerHandler.RequestCheckpoint(team) + new Vector3(0, 5, 0);
                        SwitchGravity(playerHandler.RequestCheckpointGravDir(team));
                        Xdirection = startXDirection;
                    }
                    else
                    {
                        gameObject.transform.position = startPos;
                        myRB.RBTransform.position = startPos;
                        SwitchGravity(startGravityDir);
                        Xdirection = startXDirection;
                    }
                }
            }
            // Mirrors the avatar on x and z by Xdirection, the same way ChangeDirection does.
            avatar.transform.localScale = new Vector3(Xdirection, 1, Xdirection);
            myRB.PhysicsMove();
        }
    }

    /// <summary>
    /// props[0] is the sending player and props[1] the team; only teammates other than the sender
    /// are flagged, and Jump carries out the flagged jump.
    /// </summary>
    public void ForceJump(int[] props)
    {

        if (props[1] == team && props[0] != player)
        {
            if (groundStay == 0) // Won't Jump if player is not on ground
                return;
            forceJump = true;
        }

    }

    // Jump
    public void Jump()
    {
        bool realJump = false;
        if (noControl == true)
            return;
        // A forced jump needs groundStay 1 to 11; a stomp jump ignores ground state.
        if ((forceJump == true && singleJump == false && groundStay > 0 && groundStay < 12) || stompJump == true)
        {
            onRail = false;
            stompJump = false;
            // Team 1 plays "pump02" (index 1) here, team 2 "newJumpB02" (index 3).
            SoundManager.Instance.BeatPlay(jumpSounds[(team * 2) - 1]);
            SoundManager.Instance.BeatPlay(skateboards[0], 0, Random.RandomRange(0.5f, 2f));
            CorrectHeading();
            pulse = 1;
            myRB.velocity.y = jumpPower * -gravityDir;
            singleJump = true;
            jumpButtonUp = false;
            forceJump = false;
            if (audioPlaying == true)
            {
                audioPlaying = false;
                audioWalk.Stop();
            }
        }
        // The release state from Control is consumed here, so each button release gives at most
        // one jump attempt.
        if (RunButtonReleaseJump == 2)
        {
            realJump = true;
            RunButtonReleaseJump = 0;
        }

        if (noControl == true)
            realJump = false;
        if (realJump == true)
        {
            if (showKeyhelp == true)
                SetKeyHelp(false);
            // A real jump needs a released button, no jump in progress, groundStay 1 to 9 and the
            // handler's permission; it also starts jumpCounter, which blocks snapping for about 20
            // steps.
            if (jumpButtonUp == true && singleJump == false && groundStay > 0 && groundStay < 10 && playerHandler.AllowToJump(this) == true)
            {
                CorrectHeading();
                jumpCounter++;
                onRail = false;
                playerHandler.TellJump(this);
                pulse = 1;
                SoundManager.Instance.BeatPlay(jumpSounds[(team) - 1]);
                SoundManager.Instance.BeatPlay(skateboards[0], 0, Random.RandomRange(0.5f, 2f));
                myRB.velocity.y = jumpPower * -gravityDir;
                singleJump = true;
                jumpButtonUp = false;
                if (audioPlaying == true)
                {
                    audioPlaying = false;
                    audioWalk.Stop();
                }
            }
        }
        else
        {
            jumpButtonUp = true;
        }
        // Ground contact re-arms the next jump.
        if (groundStay == 1)
        {
            singleJump = false;
        }
    }

    /// <summary>
    /// Flips the signs of gravity, collider centre y and sprite y scale together. With dir -1:
    /// gravity y negative, centre y negative, sprite y scale positive.
    /// </summary>
    public void SwitchGravity(int dir)
    {
        myRB.gravity.y = Mathf.Abs(myRB.gravity.y) * dir;
        cent = gameObject.GetComponent<BoxCollider>().center;
        cent.y = Mathf.Abs(cent.y) * dir;
        gameObject.GetComponent<BoxCollider>().center = cent;

        cent = characterFollow.targetOffset;
        cent.y = Mathf.Abs(cent.y) * -dir;
        gravityDir = dir;
        charaTmpScale = spriteCharacter.transform.localScale;
        charaTmpScale.y = Mathf.Abs(charaTmpScale.y) * (gravityDir * -1);
        spriteCharacter.transform.localScale = new Vector3(charaTmpScale.x, charaTmpScale.y, charaTmpScale.z);
    }

    void SkateSound()
    {
        SoundManager.Instance.BeatPlay(skateboards[Random.RandomRange(0, skateboards.Length)], 0, Random.RandomRange(0.5f, 2f));
    }

    /// <summary>
    /// Clamps vertical speed, ages groundStay, then casts three rays toward gravity and snaps the
    /// body onto the nearest hit while it moves along gravity.
    /// </summary>
    void GroundCasting()
    {
        ramp = false;

        // Vertical speed stays within -20 to 20.
        if (myRB.velocity.y < -20)
        {
            myRB.velocity.y = -20;
        }
        if (myRB.velocity.y > 20)
        {
            myRB.velocity.y = 20;
        }

        // groundStay ages here and is set back to 1 by a snap further down, so while riding on
        // ground it stays near 1.
        if (groundStay > 0)
        {
            groundStay++;
            spawnCounter++;
            if (groundStay > groundwait)
            {
                groundStay = 0;
                onGround = 0;
            }
        }
        fallDiff = trans.position.y - lastPoint;
        // With gravityDir -1 a drop in y gives a positive product, so falling means moving along
        // gravity; it also ends groundcastOverride.
        if (fallDiff * gravityDir > 0)
        {
            groundcastOverride = false;
            falling = true;
        }
        else
        {
            falling = false;
        }

        groundNormal = Vector3.zero;

        lastPoint = trans.position.y;

        if (!groundcastOverride)
        {
            hit = new RaycastHit();
            highestHitpoint = Vector3.zero;
            distanceToGround = 0;
            hits = 0;
            hitA = new Vector3();
            hitB = new Vector3();
            hitC = new Vector3();

            groundDistanceA = Mathf.Infinity;
            groundDistanceB = Mathf.Infinity;
            groundDistanceC = Mathf.Infinity;

            c1 = null;
            c2 = null;
            c3 = null;

            ramp = false;
            trampHit = false;

            noSound = false;


            Debug.DrawRay(trans.position + rayOffset, -trans.up * (-gravityDir) * 10, Color.green);

            groundNormalCount = 0;

            // The direction is Vector3.up times gravityDir, so rays follow gravity; this first ray
            // starts 0.6 to the right.
            if (Physics.Raycast(trans.position + rayOffset, -Vector3.up * (-gravityDir), out hit, rayDistance + rayDistanceAddon, layerMask))
            {
                if (hit.collider.gameObject.CompareTag("ramp"))
                {
                    ramp = true;
                }

                highestHitpoint = hit.point;
                hitA = hit.point;
                hits++;
                distanceToGround = hit.distance;
                groundDistanceA = distanceToGround;
                c1 = hit.collider.gameObject;
                groundNormal = hit.normal;
                groundNormalCount++;

                Debug.DrawLine(trans.position + rayOffset, hit.point, Color.red);

                // On a rail, any ray that hits something other than a rail kills the player and
                // ends this step.
                if (onRail)
                {
                    if (c1.tag != "rail")
                    {
                        KillPlayer();
                        return;
                    }
                }
            }
            hit = new RaycastHit();
            Debug.DrawRay(trans.position - rayOffset, -trans.up * (-gravityDir) * 10, Color.green);

            if (Physics.Raycast(trans.position - rayOffset, -Vector3.up * (-gravityDir), out hit, rayDistance + rayDistanceAddon, layerMask))
            {

                if (hit.collider.gameObject.CompareTag("ramp"))
                {

                    ramp = true;
                }
                highestHitpoint = hit.point;
                groundNormal += hit.normal;
                groundNormalCount++;
                hits++;
                hitB = hit.point;
                distanceToGround = hit.distance;
                groundDistanceB = distanceToGround;
                c2 = hit.collider.gameObject;
                if (onRail)
                {
                    if (c2.tag != "rail")
                    {
                        KillPlayer();
                        return;
                    }
                }
                Debug.DrawLine(trans.position - rayOffset, hit.point, Color.red);
            }
            hit = new RaycastHit();
            Debug.DrawRay(trans.position, -trans.up * (-gravityDir) * 10, Color.green);

            if (Physics.Raycast(trans.position, -Vector3.up * (-gravityDir), out hit, rayDistance + rayDistanceAddon, layerMask))
            {
                highestHitpoint = hit.point;
                if (hit.collider.gameObject.CompareTag("ramp"))
                {

                    ramp = true;
                }
                groundNormal += hit.normal;
                groundNormalCount++;
                hitC = hit.point;
                distanceToGround = hit.distance;
                groundDistanceC = distanceToGround;
                c3 = hit.collider.gameObject;
                if (onRail)
                {
                    if (c3.tag != "rail")
                    {
                        KillPlayer();
                        return;
                    }
                }
                Debug.DrawLine(trans.position, hit.point, Color.red);
            }
            // The first hit assigns the normal and later hits add, so dividing by the hit count
            // gives the mean.
            if (groundNormalCount > 1)
            {
                groundNormal = groundNormal / groundNormalCount;
            }
            // Strict comparisons: if two rays tie for nearest, none of these branches runs and
            // highestHitpoint stays at the last ray that hit. A ray that missed keeps an infinite
            // distance, so it never wins.
            if (groundDistanceA < groundDistanceB && groundDistanceA < groundDistanceC)
            {
                highestHitpoint = hitA;
                Debug.DrawLine(highestHitpoint, highestHitpoint + new Vector3(0, 1f, 0) * 20);
                distanceToGround = groundDistanceA;

            }
            if (groundDistanceB < groundDistanceA && groundDistanceB < groundDistanceC)
            {
                highestHitpoint = hitB;
                Debug.DrawLine(highestHitpoint, highestHitpoint + new Vector3(0, 1f, 0) * 20);
                distanceToGround = groundDistanceB;

            }
            if (groundDistanceC < groundDistanceA && groundDistanceC < groundDistanceB)
            {
                highestHitpoint = hitC;
                Debug.DrawLine(highestHitpoint, highestHitpoint + new Vector3(0, 1f, 0) * 20);
                distanceToGround = groundDistanceC;

            }



            // On a ramp the body counts as falling even when rising, so it keeps snapping while
            // riding up.
            if (ramp)
            {
                falling = true;
            }

            // distanceToGround stays 0 when no ray hit, so ground contact needs at least one hit.
            if (distanceToGround != 0 && falling)
            {
                groundStay = 1;

                Vector3 xyz = highestHitpoint;
                xyz.x = trans.position.x;
                xyz.z = trans.position.z;
                xyz.y -= boxRad * gravityDir;

                // During a jump the contact is counted but the body is not pulled back.
                if (jumpCounter != 0)
                {
                    return;
                }

                // Snapping only happens within rayDistance; hits in the extra 0.05 band only set
                // groundStay.
                if (distanceToGround < rayDistance)
                {
                    // In deathmatch, landing on an opposing player kills them and sets stompJump
                    // so Jump launches this runner; the rays are checked in order right, left,
                    // centre, and the first match ends the step.
                    if (playerHandler.deatchMatch == true)
                    {
                        if (c1 && c1.CompareTag("Player"))
                        {
                            if (c1.GetComponent<Runner>().team != team)
                            {
                                c1.GetComponent<Runner>().KillPlayer();
                                stompJump = true;
                                return;
                            }
                        }
                        if (c2 && c2.CompareTag("Player"))
                        {

                            if (c2.GetComponent<Runner>().team != team)
                            {
                                c2.GetComponent<Runner>().KillPlayer();
                                stompJump = true;
                                return;
                            }
                        }
                        if (c3 && c3.CompareTag("Player"))
                        {

                            if (c3.GetComponent<Runner>().team != team)
                            {
                                c3.GetComponent<Runner>().KillPlayer();
                                stompJump = true;
                                return;
                            }

                        }

                    }
                    // Puts the body boxRad away from the nearest hit along gravity, keeping x and
                    // z.
                    trans.position = xyz;
                    if (onGround == 0)
                    {
                        if (noSound == false)
                        {
                            SkateSound();
                        }
                    }
                    ConvertEnergy();

                    onGround++;
                    groundStay = 1;
                    // Records the current position as spawnPos after more than 30 grounded steps.
                    if (spawnCounter > 30)
                    {
                        spawnPos = trans.position;
                        spawnCounter = 0;
                    }
                    if (audioPlaying == true)
                    {
                        audioPlaying = false;
                        audioWalk.Pause();
                    }


                }
                if (debug)
                {
                    Debug.DrawLine(trans.position + new Vector3(0, 3, 0), hit.point);
                    Vector3 norm = hit.normal;
                    Debug.DrawLine(xyz, xyz + norm * (2));
                }

            }
        }
        else
        {
            onGround = 0;
        }
    }

    /// <summary>
    /// Turns vertical speed into slope speed on landing, then keeps 40 percent of it. Example
    /// without acceleration: normal x 0.5, y velocity -10, gravityDir -1 gives x velocity +4.5 and
    /// y velocity -4; while accelerating the factor is 0.07 instead of 0.9.
    /// </summary>
    void ConvertEnergy()
    {
        if (accelerating)
        {
            myRB.velocity.x -= groundNormal.x * 0.1f * (myRB.velocity.y * 0.7f) * -gravityDir;
        }
        else
        {
            myRB.velocity.x -= groundNormal.x * (myRB.velocity.y * 0.9f) * -gravityDir;
        }
        myRB.velocity.y *= 0.4f;
    }

    /// <summary>
    /// Reads this player's touch zone and action axis into accelerating, InputWalkDirection and
    /// RunButtonReleaseJump, and watches double taps that reload the game.
    /// </summary>
    void Control()
    {
        bool touchAcc = false;

        // Fetched every frame, because the game-over branch below reassigns zone to zone 0.
        zone = touchCtrl.GetZone(myZoneIndex);

        if (noControl == false)
        {
            if (zone.Pressed(0))
            {
                touchAcc = true;
            }
        }

        // Reload gestures work even without control, so they still work after death or a win.
        if (zone.JustMultiDoubleTapped())
        {
            Progress.Instance.Reload();
        }

        if (playerHandler.gameOver == true)
        {
            zone = touchCtrl.GetZone(0);
            if (zone.JustDoubleTapped())
            {
                Progress.Instance.Reload();
            }
        }

        // after jump or smth else while transiting off a rail
        if (onRail && groundStay > 5 && accelerating == false)
        {
            // Leaving a rail without holding the button and without recent contact turns the
            // avatar back and ends the rail state.
            CorrectHeading();
            onRail = false;
        }
        if (noControl)
        {
            return;
        }

        // Holding the button walks in the facing direction; there is no separate steering input.
        if ((Input.GetAxisRaw(actionInput) != 0) || touchAcc == true)
        {
            accelerating = true;
            InputWalkDirection = Xdirection;
            RunButtonReleaseJump = 1;
        }
        else
        {
            accelerating = false;

            // testMode, toggled with LeftControl, blocks the release jump.
            if (RunButtonReleaseJump == 1 && testMode == false)
            {
                RunButtonReleaseJump = 2;
            }

            InputWalkDirection = 0;
        }

        if (noControl == true)
        {
            InputWalkDirection = 0;
        }
    }

    /// <summary>
    /// The new facing is the negative of whichDir; speed is kept and only its sign changes, so
    /// whichDir 1 turns x velocity 8 into -8.
    /// </summary>
    public void ChangeDirection(int whichDir)
    {
        Xdirection = -whichDir;
        avatar.transform.localScale = new Vector3(Xdirection, 1, Xdirection);
        myRB.velocity.x = Mathf.Abs(myRB.velocity.x) * Xdirection;
        realVelocityNormal = myRB.velocity.normalized;
    }

    #region Run

    /// <summary>
    /// Accelerates along realVelocityNormal while the button is held, brakes x toward zero
    /// otherwise, and clamps x to plus or minus maxRunSpeed.
    /// </summary>
    void Movement()
    {
        // Time.deltaTime times 60 makes the step frame-rate independent: at a 0.02 s fixed step
        // each push is acceleration times 1.2.
        myRB.velocity = myRB.velocity + (acceleration * realVelocityNormal * (InputWalkDirection * (Time.deltaTime * 60)));

        if (InputWalkDirection == 0)
        {
            if (myRB.velocity.x != 0)
            {
                // Braking uses the stronger factor only in the first few grounded steps,
                // groundStay 1 to 4.
                if (groundStay == 0 || groundStay > 4)
                {
                    useFactor = 1;
                }
                else
                {
                    useFactor = 0;
                }
                if (myRB.velocity.x > 0)
                {
                    // The sign check clamps velocity at zero so braking never reverses direction.
                    myRB.velocity.x -= deccel * decFactor[useFactor] * (Time.deltaTime * 60);
                    if (myRB.velocity.x < 0)
                    {
                        myRB.velocity.x = 0;
                    }
                }
                else
                {
                    myRB.velocity.x += deccel * decFactor[useFactor] * (Time.deltaTime * 60);
                    if (myRB.velocity.x > 0)
                    {
                        myRB.velocity.x = 0;
                    }
                }
            }
            else
            {
                return;
            }
        }
        // maxRunSpeed includes boosts: 12 plus one stunt boost of 2 allows 14.
        if (myRB.velocity.x > maxRunSpeed)
        {
            myRB.velocity.x = maxRunSpeed;
        }
        if (myRB.velocity.x < -maxRunSpeed)
        {
            myRB.velocity.x = -maxRunSpeed;
        }
    }
    #endregion Movement
}
