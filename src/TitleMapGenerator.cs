/*
 * Moves a character controller forward every frame and keeps ground tiles built ahead of it, so
 * the title screen shows a course that never ends. Update moves the player. When the tile under
 * the character plus preInstantiate passes currentTipIndex, Update calls UpdateStage, which asks
 * JudgeCourse for a new pattern and then calls GenerateStage once per new tile. mapList is a queue
 * the methods share: JudgeCourse appends cell codes, and GenerateStage reads the head and removes
 * it through DestroyOldestMap. yData carries the ground height from one tile to the next, and the
 * oldest tiles are destroyed once more than preInstantiate + 62 exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TitleMapGenerator : MonoBehaviour
{
    /// <summary>
    /// Length of one tile along z. A character z of 3.2 maps to tile index 20, and tile i is placed
    /// at z = i * 0.16.
    /// </summary>
    private const float StageTipSize = 0.16f;

    /// <summary>
    /// Index of the last tile already built. Start sets it to startTipIndex - 1, so the first
    /// UpdateStage builds from startTipIndex.
    /// </summary>
    private int currentTipIndex;

    /// <summary>
    /// Added to the forward speed each second in Update. The result is clamped to 0..4.1.
    /// </summary>
    public float accelerationZ;

    /// <summary>
    /// Subtracted from moveDirection.y each second in Update.
    /// </summary>
    public float gravity;

    public Transform character;

    public CharacterController player;

    public int playerPlace;

    /// <summary>
    /// Ground prefabs. Index 0 is used after a gap or sudden-wall tile and index 1 for ground that
    /// continues, so at least two entries are needed.
    /// </summary>
    public GameObject[] stageTips;

    /// <summary>
    /// Only element 0 is used, for gap cells and for the tile under a sudden wall.
    /// </summary>
    public GameObject[] stageTipsHole;

    /// <summary>
    /// Objects indexed by GenerateStage: 0 on marsh anchors, 1 on spring anchors, 2 on fan anchors,
    /// and 3 or 4 as the bridge.
    /// </summary>
    public GameObject[] trapTips;

    public int startTipIndex;

    /// <summary>
    /// How many tiles ahead of the character are kept built. It also sets the tiles kept alive to
    /// preInstantiate + 62.
    /// </summary>
    public int preInstantiate;

    /// <summary>
    /// Built tiles in creation order. Index 0 is the oldest and is destroyed first.
    /// </summary>
    public List<GameObject> generatedStageList = new List<GameObject>();

    /// <summary>
    /// Cell codes for the upcoming tiles: 0 gap, 1 ground, 2 marsh anchor, 3 bridge anchor, 4
    /// spring anchor, 5 fan anchor. JudgeCourse only refills it when it is empty.
    /// </summary>
    public List<int> mapList = new List<int>();

    public List<int> upDownList = new List<int>();

    /// <summary>
    /// Running ground height. Slope steps add to it or subtract from it per tile, and AdjustYData
    /// keeps it within 0..7.
    /// </summary>
    public float yData;

    private float xData;

    public float landYData;

    /// <summary>
    /// Slope direction of the current pattern: 1 up, -1 down, 0 level. getUpdown sets it.
    /// </summary>
    public int upDown;

    /// <summary>
    /// Falls by one on each JudgeCourse call that does not return early. At 0 it forces a cliff,
    /// and cliffIntervalReset sets it again to 35..84.
    /// </summary>
    public int cliffInterval = 10;

    /// <summary>
    /// Falls by one per ground tile past index 20. At 0, during an uphill "normal" pattern, it
    /// makes GenerateStage place a raised step.
    /// </summary>
    private int suddenWallInterval;

    /// <summary>
    /// Makes the tile right after a sudden wall use stageTips[0].
    /// </summary>
    private bool isSetSuddenWall;

    /// <summary>
    /// Velocity in local space: z is the forward speed and y builds up gravity.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;

    public int tipNum;

    /// <summary>
    /// Character z as an int. JudgeCourse, getUpdown and suddenWallIntervalReset refresh it, and
    /// every difficulty tier is keyed off it.
    /// </summary>
    public int distance;

    /// <summary>
    /// In JudgeCourse this is still the previous pattern. It is assigned at the end of JudgeCourse,
    /// so while GenerateStage builds tiles it equals the current pattern.
    /// </summary>
    public string lastType = "flat";

    /// <summary>
    /// Pattern being laid, and GenerateStage branches on it. The default run of ground is
    /// relabelled "normal".
    /// </summary>
    public string presentType = "flat";

    private float curveRange;

    private float curveInterval;

    private float targetCurve;

    /// <summary>
    /// When true, GenerateStage picks a new curve target, and isCurveRight alternates its side each
    /// time.
    /// </summary>
    private bool isCurveEnd;

    private bool isCurveRight;

    private float stageXPlace;

    private bool isRestore;

    /// <summary>
    /// Falls on every JudgeCourse call. Below zero it triggers a trap pattern and is reset to
    /// 200..299.
    /// </summary>
    private int trapTime;

    /// <summary>
    /// Last trap roll. A repeat is rerolled only once, so repeats become rarer but can still
    /// happen.
    /// </summary>
    private int trapLast;

    /// <summary>
    /// Set once a spring anchor is placed. Later ground cells of the spring pattern then add
    /// springYRand / 10 to their height.
    /// </summary>
    private bool isSpringSet;

    private int springYRand;

    public bool test = true;

    public Dictionary<int, float> upDownFormList = new Dictionary<int, float>();

    /// <summary>
    /// 0 when the previous tile was a gap or sudden-wall tile, otherwise 1. It picks which ground
    /// prefab comes next.
    /// </summary>
    private int lastStageTip;

    /// <summary>
    /// Taken from yData when tiles are placed, and added back to put objects on top of a tile.
    /// </summary>
    public float cubuYSize = 2.5f;

    /// <summary>
    /// Set when a cliff is cut to its minimum of two rises. The next pattern then becomes
    /// "downhill3" instead of "downhill2", and the flag is cleared.
    /// </summary>
    private bool isSmallMountian;

    // Use this for initialization
    private void Start()
    {
        // Starting one below startTipIndex makes the first batch include startTipIndex itself.
        currentTipIndex = startTipIndex - 1;
        // The intervals are drawn at random, so the first cliff, sudden wall and trap come at
        // points that vary from run to run.
        this.cliffIntervalReset();
        this.suddenWallIntervalReset();
        this.isSetSuddenWall = false;
        this.isSpringSet = false;
        this.trapTimeReset();
        this.trapLast = 0;
        this.springYRand = 0;
        // Starting at 1 means the first ground tile uses stageTips[1] unless a gap comes before
        // it.
        lastStageTip = 1;

        this.yData = 0;
        this.xData = 0;
        this.curveInterval = 0;
        this.isCurveEnd = true;
        this.isCurveRight = false;
    }

    private void Update()
    {
        // Speed grows by accelerationZ per second and is capped at 4.1. The clamp also stops it
        // from going negative.
        float moveZ = this.moveDirection.z + this.accelerationZ * Time.deltaTime;
        this.moveDirection.z = Mathf.Clamp(moveZ, 0f, 4.1f);
        this.moveDirection.y = this.moveDirection.y - this.gravity * Time.deltaTime;
        // Turns the local velocity into world space with this object's rotation before moving, so
        // the runner follows this object's facing.
        Vector3 globalDirection = base.transform.TransformDirection(this.moveDirection);
        this.player.Move(globalDirection * Time.deltaTime);
        // Tile index under the character. With preInstantiate 30 and z 3.2, tiles up to 50 are
        // asked for.
        int charPos = (int)(this.character.position.z / StageTipSize);
        // Generation only starts when the look-ahead passes the last built tile, so a character
        // standing still builds nothing more.
        if (charPos + this.preInstantiate > this.currentTipIndex)
        {
            this.UpdateStage(charPos + this.preInstantiate);
        }
    }

    private void UpdateStage(int toTipIndex)
    {
        if (toTipIndex <= this.currentTipIndex)
        {
            return;
        }

        // Called once per batch. It returns early while mapList still holds cells, and
        // GenerateStage refills the queue itself if it runs out partway through a batch.
        this.JudgeCourse();

        for (int i = this.currentTipIndex + 1; i <= toTipIndex; i++)
        {
            GameObject gameObject = this.GenerateStage(i);
            this.generatedStageList.Add(gameObject);
        }

        // Keeps at most preInstantiate + 62 tiles. With preInstantiate 30, the 93rd tile pushes
        // out the oldest one.
        while (this.generatedStageList.Count > this.preInstantiate + 62)
        {
            this.DestroyOldestStage();
        }

        // Set only after building, so the next Update asks only for newer indices.
        this.currentTipIndex = toTipIndex;
    }

    private void JudgeCourse()
    {
        // Decremented even on calls that return early because cells remain, so it counts calls
        // rather than patterns.
        this.trapTime--;

        if (this.mapList.Count > 0)
        {
            return;
        }
        // Nearer distances get a larger upRand, which means fewer holes since a hole needs rand ==
        // 4. They also get longer flat runs (addLongFlat) and shorter gaps (holeLong). At distance
        // 120 the hole chance is 1 in 8. From 600 on the defaults 4, 2, 13 apply, so the chance is
        // 1 in 4.
        distance = (int)player.transform.position.z;
        int upRand = 4;
        int addLongFlat = 2;
        int holeLong = 13;

        if (distance < 50)
        {
            upRand = 10;
            addLongFlat = 10;
            holeLong = 7;
        }
        else if (distance < 100)
        {
            upRand = 9;
            addLongFlat = 9;
            holeLong = 8;
        }
        else if (distance < 150)
        {
            upRand = 8;
            addLongFlat = 8;
            holeLong = 8;
        }
        else if (distance < 200)
        {
            upRand = 7;
            addLongFlat = 7;
            holeLong = 9;
        }
        else if (distance < 250)
        {
            upRand = 6;
            addLongFlat = 6;
            holeLong = 9;
        }
        else if (distance < 300)
        {
            upRand = 6;
            addLongFlat = 5;
            holeLong = 10;
        }
        else if (distance < 400)
        {
            upRand = 5;
            addLongFlat = 4;
            holeLong = 11;
        }
        else if (distance < 500)
        {
            upRand = 5;
            addLongFlat = 3;
            holeLong = 12;
        }
        else if (distance < 600)
        {
            upRand = 5;
            addLongFlat = 3;
            holeLong = 13;
        }

        // upDownによるマップ
        int rand = (GetRand() % upRand) + 1;
        // rand is 1..upRand. A 4 makes a hole, a 3 makes a downhill only one time in three, and
        // anything else stays flat.
        presentType = "flat";
        if (rand == 4)
        {
            presentType = "hole";
        }
        else if (rand == 3 && GetRand() % 3 == 0)
        {
            presentType = "downhill";
        }

        // 罠系
        if (trapTime < 0)
        {
            // Below 100 the roll is 5..8. Further on it is 5..9, and 9 matches no trap, so the
            // earlier choice stands.
            this.trapTimeReset();
            if (distance < 100)
            {
                rand = (GetRand() % 4) + 5;
                if (trapLast == rand)
                {
                    rand = (GetRand() % 4) + 5;
                }
            }
            else
            {
                rand = (GetRand() % 5) + 5;
                if (trapLast == rand)
                {
                    rand = (GetRand() % 5) + 5;
                }
            }
            if (rand == 5)
            {
                presentType = "marsh";
            }
            else if (rand == 6)
            {
                presentType = "bridge";
            }
            else if (rand == 7)
            {
                presentType = "downhill";
            }
            else if (rand == 8)
            {
                presentType = "fan";
            }
            trapLast = rand;
        }

        // 崖系
        cliffInterval--;
        // Checked after the trap roll, so a cliff that is due overrides a trap or a hole.
        if (cliffInterval <= 0)
        {
            presentType = "cliff";
            this.cliffIntervalReset();
        }

        // After a cliff the next pattern always descends: "downhill2" normally, or "land" one time
        // in three. A shortened cliff forces "downhill3", which wins over both.
        if (this.lastType == "cliff")
        {
            presentType = "downhill2";
            if (GetRand() % 3 == 0)
            {
                presentType = "land";
            }
            if (this.isSmallMountian)
            {
                this.isSmallMountian = false;
                presentType = "downhill3";
            }
        }

        // Picks one of five hole layouts: 0..2 the first, 3..5 the second, 6..8 the third, 9..10
        // the fourth, 11 the fifth.
        int getMapType = GetRand() % 12;
        // In the first 15 units every pattern becomes flat, though the counters above have already
        // moved.
        if (distance < 15)
        {
            presentType = "flat";
        }

        if (presentType == "hole")
        {
            #region // Hole

            // Type1
            if (getMapType < 3)
            {
                // Each loop rerolls GetRand() every time its condition is tested, so a run ends
                // the first time the counter passes a fresh roll. Here the run has addLongFlat+1
                // to addLongFlat+3 cells, leaning toward the short end: with addLongFlat 2 that is
                // 3..5 cells.
                for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                // Gap of holeLong+1 to holeLong+3 cells. At holeLong 13 that is 14..16 tiles, or
                // 2.24 to 2.56 units.
                for (int i = 0; i <= GetRand() % 3 + holeLong; i++)
                {
                    this.mapList.Add(0);
                }
                for (int i = 0; i <= GetRand() % 3 + 7 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }
            }
            // Type2
            else if (getMapType < 6)
            {
                for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                for (int i = 0; i <= GetRand() % 3 + 5; i++)
                {
                    this.mapList.Add(0);
                }
                for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }
            }

            // Type3
            else if (getMapType < 9)
            {
                for (int i = 0; i <= GetRand() % 3 + 2 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                // Short gap of one or two cells before a short ground run.
                for (int i = 0; i <= GetRand() % 2; i++)
                {
                    this.mapList.Add(0);
                }

                for (int i = 0; i <= GetRand() % 4 + 1; i++)
                {
                    this.mapList.Add(1);
                }

                // Below 200 the second gap stays at 6..8 cells. Further on it grows with holeLong.
                if (distance < 200)
                {
                    for (int i = 0; i <= GetRand() % 3 + 5; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                else
                {
                    for (int i = 0; i <= GetRand() % 3 + holeLong; i++)
                    {
                        this.mapList.Add(0);
                    }
                }

                for (int i = 0; i <= GetRand() % 3 + 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }
            }

            // Type4
            else if (getMapType < 11)
            {
                for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                if (distance < 200)
                {
                    // Constant bound, so exactly two gap cells.
                    for (int i = 0; i <= 1; i++)
                    {
                        this.mapList.Add(0);
                    }

                    for (int i = 0; i <= GetRand() % 2 + addLongFlat; i++)
                    {
                        this.mapList.Add(1);
                    }

                    for (int i = 0; i <= 1; i++)
                    {
                        this.mapList.Add(0);
                    }
                    for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                    {
                        this.mapList.Add(1);
                    }
                }
                else
                {
                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(0);
                    }

                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(1);
                    }

                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(0);
                    }
                    // One time in three, one more pair of ground and gap is added.
                    if (GetRand() % 3 == 0)
                    {
                        for (int i = 0; i <= GetRand() % 3; i++)
                        {
                            this.mapList.Add(1);
                        }

                        for (int i = 0; i <= GetRand() % 3; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                    for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                    {
                        this.mapList.Add(1);
                    }
                }
            }

            // Type5
            else
            {
                for (int i = 0; i <= GetRand() % 3 + 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                for (int i = 0; i <= GetRand() % 2 + 5; i++)
                {
                    this.mapList.Add(0);
                }

                for (int i = 0; i <= GetRand() % 2 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                // Widest gap of the layouts, holeLong+1 to holeLong+7 cells.
                for (int i = 0; i <= GetRand() % 7 + holeLong; i++)
                {
                    this.mapList.Add(0);
                }

                for (int i = 0; i <= GetRand() % 3 + 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }
            }
            #endregion
        }
        else if (presentType == "cliff")
        {
            // The number of rises shrinks as the ground gets higher. Above 5, the modulo by 1
            // always gives 0, so cliffRand is 1. Above 1.5 it is 1 or 2. Lower ground allows up to
            // 3.
            int cliffRand = GetRand() % 3 + 1;
            if (yData > 5.0f)
            {
                cliffRand = (GetRand() % 1) + 1;
            }
            else if (yData > 4.0f)
            {
                cliffRand = (GetRand() % 2) + 1;
            }
            else if (yData > 3.0f)
            {
                cliffRand = (GetRand() % 2) + 1;
            }
            else if (yData > 1.5)
            {
                cliffRand = (GetRand() % 2) + 1;
            }

            // Early on, the cliff is often cut to the minimum and flagged as a small mountain. The
            // chance is 1 in 2, 1 in 3, 1 in 4, then 1 in 5 by tier, and it never happens from 300
            // on.
            if (distance < 100)
            {
                if (GetRand() % 2 == 0)
                {
                    cliffRand = 1;
                    isSmallMountian = true;
                }
            }
            else if (distance < 150)
            {
                if (GetRand() % 3 == 0)
                {
                    cliffRand = 1;
                    isSmallMountian = true;
                }
            }
            else if (distance < 200)
            {
                if (GetRand() % 4 == 0)
                {
                    cliffRand = 1;
                    isSmallMountian = true;
                }
            }
            else if (distance < 300)
            {
                if (GetRand() % 5 == 0)
                {
                    cliffRand = 1;
                    isSmallMountian = true;
                }
            }

            print("cliffRand : " + cliffRand);

            // Lays cliffRand + 1 segments of ground, gap, longer ground and gap. getUpdown makes
            // each of these tiles climb.
            for (int j = 0; j <= cliffRand; j++)
            {
                for (int i = 0; i <= GetRand() % 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                for (int i = 0; i <= GetRand() % 7; i++)
                {
                    this.mapList.Add(0);
                }

                for (int i = 0; i <= GetRand() % 5 + 3 + addLongFlat; i++)
                {
                    this.mapList.Add(1);
                }

                for (int i = 0; i <= GetRand() % 5; i++)
                {
                    this.mapList.Add(0);
                }
            }
        }
        else if (presentType == "land")
        {
            this.getUpdown("flat");
            // A fixed 17-cell gap comes first, then 18 to 20 ground cells. lastType is already
            // "land" while these tiles are built, so GenerateStage pins their height near 0.1.
            for (int i = 0; i <= 16; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= GetRand() % 3 + 17; i++)
            {
                this.mapList.Add(1);
            }
        }

        #region // Trap
        else if (presentType == "downhill")
        {
            // 6 to 9 segments. Each has 4..6 ground cells, a possible gap, then 4..6 more ground
            // cells.
            for (int j = 0; j <= GetRand() % 4 + 5; j++)
            {
                for (int i = 0; i <= GetRand() % 3 + 3; i++)
                {
                    this.mapList.Add(1);
                }

                // One time in three a gap of 6..8 cells. Otherwise, on a fresh roll, one time in
                // five a two-cell gap.
                if (GetRand() % 3 == 0)
                {
                    for (int i = 0; i <= GetRand() % 3 + 5; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                else if (GetRand() % 5 == 0)
                {
                    for (int i = 0; i <= 1; i++)
                    {
                        this.mapList.Add(0);
                    }
                }

                for (int i = 0; i <= GetRand() % 3 + 3; i++)
                {
                    this.mapList.Add(1);
                }
            }
        }
        else if (presentType == "downhill2")
        {
            for (int j = 0; j <= GetRand() % 4 + 5; j++)
            {
                for (int i = 0; i <= GetRand() % 3 + 3; i++)
                {
                    this.mapList.Add(1);
                }
                // Chooses the obstacle for each segment: 0 a long gap, 1 a short gap, 2 a chain of
                // short gaps and ground, 3 a short gap then a wide one that grows beyond 200, 4 a
                // gap of holeLong size.
                int trapRand = GetRand() % 5;
                if (trapRand == 0)
                {
                    for (int i = 0; i <= GetRand() % 3 + 5; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                else if (trapRand == 1)
                {
                    for (int i = 0; i <= GetRand() % 2; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                else if (trapRand == 2)
                {
                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(0);
                    }

                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(1);
                    }

                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(0);
                    }

                    if (GetRand() % 3 == 0)
                    {
                        for (int i = 0; i <= GetRand() % 3; i++)
                        {
                            this.mapList.Add(1);
                        }

                        for (int i = 0; i <= GetRand() % 3; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                }
                else if (trapRand == 3)
                {
                    for (int i = 0; i <= GetRand() % 2; i++)
                    {
                        this.mapList.Add(0);
                    }

                    for (int i = 0; i <= GetRand() % 4 + 1; i++)
                    {
                        this.mapList.Add(1);
                    }

                    if (distance < 200)
                    {
                        for (int i = 0; i <= GetRand() % 3 + 5; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                    else
                    {
                        for (int i = 0; i <= GetRand() % 3 + holeLong; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i <= GetRand() % 3 + holeLong; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                for (int i = 0; i <= GetRand() % 3 + 3; i++)
                {
                    this.mapList.Add(1);
                }
            }
        }
        else if (presentType == "downhill3")
        {
            // Shorter than downhill2, with 3 or 4 segments and slightly narrower gaps.
            for (int j = 0; j <= GetRand() % 2 + 2; j++)
            {
                for (int i = 0; i <= GetRand() % 3 + 3; i++)
                {
                    this.mapList.Add(1);
                }

                int trapRand = GetRand() % 5;
                if (trapRand == 0)
                {
                    for (int i = 0; i <= GetRand() % 2 + 3; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                else if (trapRand == 1)
                {
                    for (int i = 0; i <= GetRand() % 2; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                else if (trapRand == 2)
                {
                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(0);
                    }

                    for (int i = 0; i <= GetRand() % 3 + 1; i++)
                    {
                        this.mapList.Add(1);
                    }

                    for (int i = 0; i <= GetRand() % 3; i++)
                    {
                        this.mapList.Add(0);
                    }

                    if (GetRand() % 3 == 0)
                    {
                        for (int i = 0; i <= GetRand() % 3; i++)
                        {
                            this.mapList.Add(1);
                        }

                        for (int i = 0; i <= GetRand() % 3; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                }
                else if (trapRand == 3)
                {
                    for (int i = 0; i <= GetRand() % 2; i++)
                    {
                        this.mapList.Add(0);
                    }

                    for (int i = 0; i <= GetRand() % 4 + 1; i++)
                    {
                        this.mapList.Add(1);
                    }

                    if (distance < 200)
                    {
                        for (int i = 0; i <= GetRand() % 3 + 4; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                    else
                    {
                        for (int i = 0; i <= GetRand() % 2 + holeLong; i++)
                        {
                            this.mapList.Add(0);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i <= GetRand() % 2 + holeLong; i++)
                    {
                        this.mapList.Add(0);
                    }
                }
                for (int i = 0; i <= GetRand() % 3 + 3; i++)
                {
                    this.mapList.Add(1);
                }
            }
        }
        else if (presentType == "marsh")
        {
            for (int i = 0; i <= 10; i++)
            {
                this.mapList.Add(1);
            }

            // Anchor 2 comes after 11 ground cells and is followed by 23 gap cells. GenerateStage
            // hangs the marsh object on the anchor tile.
            this.mapList.Add(2);
            for (int i = 0; i <= 22; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= 10; i++)
            {
                this.mapList.Add(1);
            }
        }
        else if (presentType == "bridge")
        {
            for (int i = 0; i <= 10; i++)
            {
                this.mapList.Add(1);
            }

            // Anchor 3 is followed by 14 gap cells. On the anchor tile GenerateStage returns the
            // bridge object in place of ground.
            this.mapList.Add(3);
            for (int i = 0; i <= 13; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= 10; i++)
            {
                this.mapList.Add(1);
            }
        }
        else if (presentType == "spring")
        {
            for (int i = 0; i <= 5; i++)
            {
                this.mapList.Add(1);
            }

            // Anchor 4 places the spring. It also sets isSpringSet, which raises the ground cells
            // after it.
            this.mapList.Add(4);
            for (int i = 0; i <= 19; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= 10; i++)
            {
                this.mapList.Add(1);
            }
        }
        else if (presentType == "fan")
        {
            for (int i = 0; i <= 5; i++)
            {
                this.mapList.Add(1);
            }

            // Repeated three times: 6 ground, anchor 5, 10 gap cells. The pattern closes with 6
            // ground cells.
            this.mapList.Add(5);
            for (int i = 0; i <= 9; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= 5; i++)
            {
                this.mapList.Add(1);
            }
            this.mapList.Add(5);
            for (int i = 0; i <= 9; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= 5; i++)
            {
                this.mapList.Add(1);
            }
            this.mapList.Add(5);
            for (int i = 0; i <= 9; i++)
            {
                this.mapList.Add(0);
            }

            for (int i = 0; i <= 5; i++)
            {
                this.mapList.Add(1);
            }
        }
        #endregion
        else
        {
            // Default run of 4..15 ground cells. The "normal" label lets GenerateStage place
            // sudden walls in it.
            for (int i = 0; i <= GetRand() % 12 + 3; i++)
            {
                this.mapList.Add(1);
            }

            // "normal" matches no named case in getUpdown, so the slope of this run is drawn at
            // random.
            presentType = "normal";
        }

        // Runs last so that it sees the final type, after every override above.
        this.getUpdown(presentType);

        this.lastType = presentType;
    }

    /// <summary>
    /// Maps a pattern type to a slope. A cliff climbs, flat is level, and downhill and downhill2
    /// descend. Every other type rolls 12 outcomes: 5 up, 5 down, 2 level.
    /// </summary>
    private void getUpdown(string type)
    {
        distance = (int)player.transform.position.z;
        if (type == "cliff")
        {
            this.upDown = 1;
        }
        else if (type == "flat")
        {
            this.upDown = 0;
        }
        else if (type == "downhill" || type == "downhill2")
        {
            this.upDown = -1;
        }
        else
        {
            int rand = GetRand() % 12;
            if (rand < 5)
            {
                this.upDown = 1;
            }
            else if (rand < 10)
            {
                this.upDown = -1;
            }
            else
            {
                this.upDown = 0;
            }
        }
    }

    /// <summary>
    /// Builds the tile for the head cell of mapList and removes that cell. Every return path calls
    /// DestroyOldestMap exactly once, so one call uses up exactly one cell. Trap patterns use their
    /// own placement, gap cells use the hole prefab, and the rest is ground with height steps.
    /// </summary>
    private GameObject GenerateStage(int tipIndex)
    {
        // Needed because a batch can ask for more tiles than the current pattern has cells.
        if (this.mapList.Count <= 0)
        {
            this.JudgeCourse();
        }

        this.tipNum++;

        int nextStageTip = UnityEngine.Random.Range(0, this.stageTips.Length);

        float yVarRand = 0.1f;
        int rand = 0;
        int snowType = 1;
        // 左右カーブ
        if (distance > 1)
        {
            if (this.isCurveEnd)
            {
                // A new curve has a range of 0.01..0.17 and a step of 0.01..0.07 per tile, on
                // alternating sides. Until the target is reached, xData moves by one step per
                // tile.
                this.curveRange = GetRand() % 17+1;
                this.curveInterval = (GetRand() % 7+1) * 0.01f;

                if (!this.isCurveRight)
                {
                    this.targetCurve = this.curveRange * 0.01f;
                    this.isCurveRight = true;
                }
                else
                {
                    this.targetCurve = this.curveRange * 0.01f * -1f;
                    this.isCurveRight = false;
                }
                this.isCurveEnd = false;
            }
            else
            {
                if (!this.isCurveRight)
                {
                    this.xData -= this.curveInterval;
                    if (this.xData <= this.targetCurve)
                    {
                        this.xData = this.targetCurve;
                        this.isCurveEnd = true;
                    }
                }
                else
                {
                    this.xData += this.curveInterval;
                    if (this.xData >= this.targetCurve)
                    {
                        this.xData = this.targetCurve;
                        this.isCurveEnd = true;
                    }
                }
            }
            this.xData = 0;
        }

        #region // Trap
        if (this.presentType == "marsh")
        {
            float OneLane_Under_distance = 0.2f;
            // Trap patterns follow the same prefab rule as plain ground: after a gap,
            // stageTips[0].
            if (lastStageTip == 0)
            {
                snowType = 0;
            }
            GameObject stageObject = this.stageTips[snowType];

            lastStageTip = 1;

            float yData = this.yData - cubuYSize;
            // Gap cells in trap patterns put the hole prefab 2.7 below the ground tile (0.2 +
            // 2.5).
            if (this.mapList[0] == 0)
            {
                stageObject = this.stageTipsHole[0];
                yData = this.yData - cubuYSize - OneLane_Under_distance - 2.5f;
                lastStageTip = 0;
            }

            GameObject LanePiece = (GameObject)UnityEngine.Object.Instantiate(stageObject, new Vector3(xData, yData, tipIndex * StageTipSize), Quaternion.identity);
            if (this.mapList[0] == 2)
            {
                GameObject trap = (GameObject)UnityEngine.Object.Instantiate(this.trapTips[0], new Vector3(0f, 0f, 0f), Quaternion.identity);
                lastStageTip = 1;
                // Parented to the anchor tile, so it is destroyed together with that tile when the
                // tile leaves generatedStageList.
                trap.transform.parent = LanePiece.transform;
                trap.transform.position = new Vector3(LanePiece.transform.position.x, LanePiece.transform.position.y + 7f, LanePiece.transform.position.z + 4.48f);
            }
            this.DestroyOldestMap();
            return LanePiece;
        }

        if (this.presentType == "bridge")
        {
            float OneLane_Under_distance = 0.2f;
            if (lastStageTip == 0)
            {
                snowType = 0;
            }
            GameObject stageObject = this.stageTips[snowType];

            lastStageTip = 1;

            float yData = this.yData - cubuYSize;
            if (this.mapList[0] == 0)
            {
                stageObject = this.stageTipsHole[0];
                yData = this.yData - cubuYSize - OneLane_Under_distance - 2.5f;
                lastStageTip = 0;
            }

            GameObject LanePiece = (GameObject)UnityEngine.Object.Instantiate(stageObject, new Vector3(xData, yData, tipIndex * StageTipSize), Quaternion.identity);
            if (this.mapList[0] == 3)
            {
                int bridgeLightRand = (GetRand() % 2) + 1;
                bridgeLightRand = 1;
                int bridgeNum = 3;
                // trapTips[3] and trapTips[4] have equal odds.
                if (GetRand() % 2 == 0) { bridgeNum = 4; }

                GameObject trap = (GameObject)UnityEngine.Object.Instantiate(this.trapTips[bridgeNum], new Vector3(LanePiece.transform.position.x, LanePiece.transform.position.y + cubuYSize, LanePiece.transform.position.z), Quaternion.identity);

                if (bridgeLightRand == 2)
                {
                    GameObject stageObjectLight = (GameObject)UnityEngine.Object.Instantiate(this.trapTips[3], new Vector3(0f, 0f, 0f), Quaternion.identity);
                    stageObjectLight.transform.parent = trap.transform;
                    stageObjectLight.transform.position = new Vector3(trap.transform.position.x, trap.transform.position.y + 0.2f, trap.transform.position.z);
                }
                // The plain tile is destroyed and the bridge is returned in its place, so the
                // bridge is what generatedStageList tracks and later destroys.
                UnityEngine.Object.Destroy(LanePiece);
                this.DestroyOldestMap();
                return trap;
            }
            this.DestroyOldestMap();
            return LanePiece;
        }

        if (this.presentType == "spring")
        {
            float OneLane_Under_distance = 0.2f;
            if (lastStageTip == 0)
            {
                snowType = 0;
            }
            GameObject stageObject = this.stageTips[snowType];
            float yData = this.yData - cubuYSize;
            if (this.mapList[0] == 0)
            {
                stageObject = this.stageTipsHole[0];
                lastStageTip = 0;
                yData = this.yData - cubuYSize - OneLane_Under_distance - 2.5f;
            }

            if (this.mapList[0] == 1)
            {
                lastStageTip = 1;
                if (this.isSpringSet)
                {
                    yData += this.springYRand / 10;
                }
            }

            GameObject LanePiece = (GameObject)UnityEngine.Object.Instantiate(stageObject, new Vector3(xData, yData, tipIndex * StageTipSize), Quaternion.identity);
            if (this.mapList[0] == 4)
            {
                GameObject trap = (GameObject)UnityEngine.Object.Instantiate(this.trapTips[1], new Vector3(0f, 0f, 0f), Quaternion.identity);
                trap.transform.parent = LanePiece.transform;
                trap.transform.position = new Vector3(LanePiece.transform.position.x, LanePiece.transform.position.y + cubuYSize - 0.12f, LanePiece.transform.position.z + 0.32f - 0.05f);
                this.isSpringSet = true;
                this.DestroyOldestMap();
                return LanePiece;
            }
            this.DestroyOldestMap();
            return LanePiece;
        }

        if (this.presentType == "fan")
        {
            float OneLane_Under_distance = 0.2f;
            if (lastStageTip == 0)
            {
                snowType = 0;
            }
            GameObject stageObject = this.stageTips[snowType];

            lastStageTip = 1;

            // Tiles of the fan pattern sit 1 unit lower than other ground.
            float yData = this.yData - cubuYSize - 1f;
            if (this.mapList[0] == 0)
            {
                stageObject = this.stageTipsHole[0];
                lastStageTip = 0;
                yData = this.yData - cubuYSize - OneLane_Under_distance - 2.5f - 1f;
            }

            GameObject LanePiece = (GameObject)UnityEngine.Object.Instantiate(stageObject, new Vector3(xData, yData, tipIndex * StageTipSize), Quaternion.identity);
            if (this.mapList[0] == 5)
            {
                GameObject trap = (GameObject)UnityEngine.Object.Instantiate(this.trapTips[2], new Vector3(LanePiece.transform.position.x, LanePiece.transform.position.y + cubuYSize, LanePiece.transform.position.z), Quaternion.identity);
                // Parented so that it goes away with the anchor tile. The position set next
                // overrides the one given at creation.
                trap.transform.parent = LanePiece.transform;
                trap.transform.position = new Vector3(LanePiece.transform.position.x, LanePiece.transform.position.y + 7.2f, LanePiece.transform.position.z + 4.7999997f);

                lastStageTip = 1;
            }

            this.DestroyOldestMap();
            return LanePiece;
        }
        #endregion

        if (this.mapList[0] == 0)
        {
            float OneLane_Under_distance = 0.2f;
            lastStageTip = 0;

            // The height is still clamped on a gap cell. The hole tile sits 0.2 below where ground
            // would be.
            this.AdjustYData();

            GameObject LanePiece = (GameObject)UnityEngine.Object.Instantiate(stageTipsHole[0], new Vector3(xData, yData - cubuYSize - OneLane_Under_distance,tipIndex * StageTipSize), Quaternion.identity);
            this.DestroyOldestMap();
            return LanePiece;
        }

        // アップダウンがある場合
        if (tipIndex > 20)
        {
            // Height steps only start after tile 20. Half the time the step is 0.01..0.04,
            // otherwise 0.02..0.07.
            rand = GetRand() % 20;
            if (rand < 10)
            {
                yVarRand = (float)((GetRand() % 4 + 1) * 0.01);
            }
            else if (rand < 20)
            {
                yVarRand = (float)((GetRand() % 6 + 2) * 0.01);
            }

            // While cliff tiles are built, lastType is "cliff", so the step is steeper: 0.072 or
            // 0.09.
            if (this.lastType == "cliff")
            {
                yVarRand = (float)(((GetRand() % 2) + 4) * 0.018);
            }

            this.suddenWallInterval--;

            if (this.presentType == "normal")
            {
                // Once the countdown reaches zero on an uphill "normal" run, the height jumps
                // 0.2..0.4. The hole prefab goes in at the old level (yData - cubuYSize -
                // yVarRand), and isSetSuddenWall makes the next tile use stageTips[0].
                if (upDown == 1 && this.suddenWallInterval <= 0)
                {
                    yVarRand = (float)((GetRand() % 3 + 2) * 0.1);
                    this.suddenWallIntervalReset();
                    this.isSetSuddenWall = true;
                    this.yData += yVarRand;

                    GameObject LanePiece = (GameObject)UnityEngine.Object.Instantiate(stageTipsHole[0], new Vector3(xData, yData - cubuYSize - yVarRand,tipIndex * StageTipSize), Quaternion.identity);
                    lastStageTip = 0;
                    this.DestroyOldestMap();
                    return LanePiece;
                }
            }

            if (lastType == "land")
            {
                // During "land" tiles the height ignores the slope and is pinned to 0.09, 0.1 or
                // 0.11.
                yData = 0.1f;

                int landRand = (GetRand() % 3);
                if (landRand == 1)
                {
                    yData = 0.11f;
                }
                else if (landRand == 2)
                {
                    yData = 0.09f;
                }

                landYData = yData;
            }
            else
            {
                    if (upDown == 1)
                {
                    this.yData += yVarRand;
                }
                else if (upDown == -1)
                {
                    this.yData -= yVarRand;
                    if (this.presentType == "downhill2")
                    {
                        // downhill2 adds an extra drop of 0..0.04 on each tile.
                        this.yData -= GetRand() % 5 * 0.01f;
                    }
                }
                this.landYData = this.yData - GetRand() % 5 - 6;
            }
        }

        if (this.stageXPlace > 0.2f)
        {
            this.stageXPlace = 0.2f;
        }
        else if (this.stageXPlace < -0.2f)
        {
            this.stageXPlace = -0.2f;
        }

        // Clamped after the step is applied, so the tile below is placed at the corrected height.
        this.AdjustYData();

        // After a gap or a sudden wall the ground uses prefab 0. Otherwise it uses prefab 1.
        if (lastStageTip == 0 || this.isSetSuddenWall)
        {
            nextStageTip = 0;
            this.isSetSuddenWall = false;
        }
        else
        {
            nextStageTip = 1;
        }

        GameObject LanePiece2 = (GameObject)UnityEngine.Object.Instantiate(this.stageTips[nextStageTip], new Vector3(xData, yData - cubuYSize,tipIndex * StageTipSize), Quaternion.identity);
        if (lastStageTip == 0)
        {
            lastStageTip = 1;
        }

        this.DestroyOldestMap();
        return LanePiece2;
    }

    /// <summary>
    /// A value above 7 comes out as exactly 7. A negative value is mirrored, so -0.05 becomes 0.05.
    /// </summary>
    private void AdjustYData()
    {
        if (this.yData > 7)
        {
            this.yData -= (this.yData - 7f);
        }
        else if (this.yData < 0)
        {
            this.yData *= -1;
        }
    }

    /// <summary>
    /// Removes the oldest tile from the list before destroying it.
    /// </summary>
    private void DestroyOldestStage()
    {
        GameObject gameObject = this.generatedStageList[0];
        this.generatedStageList.RemoveAt(0);
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// Removes the head cell. List.RemoveAt(0) throws on an empty list, so a cell has to exist
    /// whenever GenerateStage reaches a return.
    /// </summary>
    private void DestroyOldestMap()
    {
        this.mapList.RemoveAt(0);
    }

    private void cliffIntervalReset()
    {
        // 35..84 JudgeCourse calls until the next forced cliff.
        this.cliffInterval = GetRand() % 50 + 35;
    }
    private void suddenWallIntervalReset()
    {
        distance = (int)player.transform.position.z;

        // The interval shrinks with distance. Below 100 it is 100..249 tiles, and from 500 on it
        // is 50..149.
        if (distance < 100)
        {
            this.suddenWallInterval = (GetRand() % 150) + 100;
        }
        else if (distance < 200)
        {
            this.suddenWallInterval = (GetRand() % 140) + 90;
        }
        else if (distance < 300)
        {
            this.suddenWallInterval = (GetRand() % 130) + 80;
        }
        else if (distance < 400)
        {
            this.suddenWallInterval = (GetRand() % 120) + 70;
        }
        else if (distance < 500)
        {
            this.suddenWallInterval = (GetRand() % 110) + 60;
        }
        else
        {
            this.suddenWallInterval = (GetRand() % 100) + 50;
        }
    }
    private void trapTimeReset()
    {
        // 200..299 JudgeCourse calls until the next trap roll.
        this.trapTime = (GetRand() % 100) + 200;
    }

    private int GetRand()
    {
        // Unity's integer Random.Range leaves out the upper bound, so results are
        // 0..int.MaxValue-1. They are never negative, so every % above gives a non-negative
        // result.
        return UnityEngine.Random.Range(0, int.MaxValue);
    }
}
