/*
 * Shows on-screen feedback as the player advances: floating praise text for long runs of forward
 * moves, world-space markers near the best score and at every 50th step, and a countdown with coin
 * effects while the golden-step power is active. Awake finds the player and subscribes to the
 * step, movement and golden-step events, and Init must then be called with the best score and a
 * text prefab before any step feedback appears. Each step event counts the step, updates the
 * forward streak, and then tests the two markers. Movement events reset or keep the streak and,
 * during a golden step, animate the coin UI and award a coin.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class PlayerDataFeedBack : MonoBehaviour {
    /// <summary>
    /// Last word picked by GetMotivation_str; it is shared static state and is overwritten on every
    /// call.
    /// </summary>
    public static string motivate_str = string.Empty;
    public static Vector4 motivate_color = Vector4.zero;
    /// <summary>
    /// General word pool; GetMotivation_str draws from it to label the step markers.
    /// </summary>
    public static string[] _motivateArr = new string[] {
        "Great", "Cool", "Hey", "HooHoo", "Good", "Amazing",
        "Awesome", "Wow", "Horay", "Rad", "Sick", "Sweet",
        "Nice", "Terrific", "Fabulous", "Super", "Neat", "Swell",
        "Peachy", "Banana", "Stellar", "Prime", "kick", "Chich",
        "Chilly", "Hot", "Tight", "Wicked", "Sexy", "Good", "Hip", "Fun",
        "Crazy", "Pimp", "Pimping", "Chill", "Neat", "Super", "Fantastic", "Radical",
        "Righteous", "Excellent", "Fresh", "Gnarly", "Fly", "Groovy",
        "Dank", "Gangsta"
    };

    /// <summary>
    /// Praise pools for the streak levels that analyzePlayer passes to showMotivateText: level 1
    /// for 7–11 straight steps, level 2 for 12–19, and level 3 for 20 or more.
    /// </summary>
    public static string[] _motivateArr_Level01 = new string[]{
        "Good", "Cool", "Hey", "Wow", "Sick", "Sweet",
        "Nice", "Neat", "Swell",
        "Peachy", "Banana", "kick", "Chich",
        "Chilly", "Hot", "Sexy", "Good", "Hip", "Fun",
        "Crazy", "Pimp", "Chill", "Neat",
        "Fresh", "Fly", "Dank"
    };

    public static string[] _motivateArr_Level02 = new string[]{
        "HooHoo", "Amazing",
        "Awesome","Horay", "Terrific", "Fabulous", "Super", "Stellar", "Prime", 
        "Tight", "Wicked", "Sexy", "Good", "Pimping", "Super", "Fantastic", "Radical",
        "Righteous","Bada##",
        "Excellent",
        "Gnarly", "Groovy", "Dank", "Gangsta"
    };
    public static string[] _motivateArr_Level03 = new string[]{
        "Sooo Great!", "Wow, Super Cool!", "HooHoo, HooHooo ;)",
        "Beyond Awesome :)", "Wooooow", "Horay To You :)", "Soo Rad!!", 
        "Sooo Sick!!", "Super Terrific", "Super Fabulous ^O^", "Super Play", "Peachy Banana",
        "Stellar,Just Stellar!!", "Super Chich",
        "Sooo Chilly", "Soo Hot", "Super Tight !!", "Sexy Wicked", "Super Hip", "Prime Fun",
        "Sooo Crazy", "Pimping On A NEW LEVEL", "Super Chill",
        "Super Fantastic", "Super Most Radical", "Most Bada##",
        "Excellent",
        "So Fresh", "Super Groovy", "Gangsta"
    };


    /// <summary>
    /// Seconds the golden-step countdown runs, and the value startTimeBoot is reset to.
    /// </summary>
    private const int goldTime = 5;// gold awatd time

    private Transform playerTr;
    private bool _gotPlayerInScene;
    private Vector3 startPlayerPos;
    private Vector3 bestScore_V3;
    private GameObject bestScore_obj;
    private TextMesh[] bestScore_textMeshes;
    private Vector3 stepScore_V3;
    private GameObject stepScore_obj;
    private Transform stepScore_Tr;
    private TextMesh[] stepScore_textMeshes;
    private bool _is_init;
    private int player_FWD_num;
    /// <summary>
    /// Best score passed to Init, in steps; each step is 32 world units along x from the player's
    /// start.
    /// </summary>
    private int best_CurrentScore;
    /// <summary>
    /// Set once the best-score marker has been shown, so test_NearBestScore switches from the show
    /// check to the hide check.
    /// </summary>
    private bool passed_BestScore;
    /// <summary>
    /// World x positions for the next 50 step markers (steps 50, 100, … within the current block),
    /// filled by setUp_Xpositions.
    /// </summary>
    private float[] X_pos_arr;
    /// <summary>
    /// Counts how many 50-marker blocks have been built; getCureent_Xvalue uses it to turn a step
    /// count into an index into X_pos_arr.
    /// </summary>
    private int creationStep;
    private bool _isgoingStraight;
    /// <summary>
    /// Forward moves in a row; reset to 0 by any sideways or backward move.
    /// </summary>
    private int _goingUpIn_ARow;
    private GameObject motivateLabel;
    private Transform motivate_L_tr;
    private UILabel motivate_L_s;
    private int rand_MotivateNum;
    private float randomPos_X;
    private float randomPos_Y;
    private float randomAngle_Z;
    /// <summary>
    /// True while a praise label is fading; it blocks a new one until the fade's OnComplete clears
    /// it.
    /// </summary>
    private bool _anim_On;
    private float _lastT;
    /// <summary>
    /// Seconds since the last praise text was shown, measured on each step.
    /// </summary>
    private float _timeDelta;
    private string[] _temp;
    private GameObject mainStepGold_G;
    private UIWidget stepGold_Wiget;
    private ParticleSystem stepGold_fx;
    private UISprite stepGold_Sp;
    private Transform stepGold_Sp_tr;
    private UILabel stepGold_L;
    private bool _stepGold_IS_SHOWING;
    private string stepScore_str = "50";
    /// <summary>
    /// Next step count that gets a marker; it moves up by 50 each time the player passes one.
    /// </summary>
    private int currentStepToReach = 50;
    private float inverted_50Divider = 50f;
    private Vector3 randAngle_V = Vector3.zero;
    private Vector4 r_moC = Vector4.zero;
    /// <summary>
    /// Minimum seconds between two praise texts.
    /// </summary>
    private float _timeMin = 5f;
    private Vector3 _tweenToV = Vector3.zero;
    private Vector3 startBootPos = Vector3.zero;
    /// <summary>
    /// Remaining golden-step seconds shown on the countdown label.
    /// </summary>
    private int startTimeBoot = goldTime;

    /// <summary>
    /// Picks a random word from _motivateArr; the int Random.Range excludes its upper bound, so
    /// every index is valid.
    /// </summary>
    public static string GetMotivation_str()
    {
        motivate_str = string.Empty;
        motivate_str = _motivateArr[Random.Range(0, _motivateArr.Length)];
        return motivate_str;
    }
    #region get color logic
    /// <summary>
    /// Number of colour rows, set in Awake; until then GetRandom_Color can only pick row 0.
    /// </summary>
    public static int colorArrLenght = 0;
    public static int[,] color_arrayV3 = new int[,]{    {0,249,249},//blue  
													   {255, 249, 38},//yellow  
													   {255, 123, 38 },//orange  
													   {113, 101, 255 },//violet  
													   {159, 255, 103 },//lightGreen
													   {240,101,255},//purple
													   {255, 84, 144},//pink  
													   {230, 0, 255 },//fuchsia
													   {70, 0, 248 },//indigo
													   {71, 156, 255 },//cyan  
													   {0, 118, 255 },//blue  
													   {0,255, 139},//turquoise  
													   {51, 255, 0 },//lime  
													   {27, 133, 0},//green
													   {93,255, 0 },//appleGreen
													   {135, 255, 0 },//grass
													   {188,255,0},//limo maleta
													   {230, 255, 0 },//chartreuse
													   {241, 255, 114 },//bananaYellowW3C
													   {255, 216, 0 },//gold
													   {255, 228, 75 },//carmpion
													   {255, 241, 161},//playVideosColor
													   {255, 185, 0 },//dandelion
													   {204, 148, 0},//barbolPear
													   {255, 210, 92 },//caramel
													   {255, 142, 0 },//ginger
													   {255, 181, 88 },//playRedNoise
													   {255, 120, 0},//texasRose
													   {255, 90, 0},//FungusOrange
													   {255, 65, 0 },//SunsetOrange
													   {255, 26, 0 },//vermillion
													   {255,0,0},
													};


    /// <summary>
    /// Returns a random table colour as RGBA in the 0–255 range (alpha always 255), meant for
    /// casting to Color32 bytes.
    /// </summary>
    public static Vector4 GetRandom_Color()
    {
        int num = Random.Range(0, colorArrLenght);
        motivate_color = new Vector4(
                        color_arrayV3[num, 0],
                        color_arrayV3[num, 1],
                        color_arrayV3[num, 2], 255f);

        return motivate_color;
    }
    #endregion

    // Use this for initialization
    private void Awake()
    {
        // Takes the row count from the first dimension of the 2D colour table.
        colorArrLenght = color_arrayV3.GetLength(0);
        inverted_50Divider = 0f;
        // The player's start position is the origin for every marker x position; without a tagged
        // player, Init does nothing and no feedback is shown.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            playerTr = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
            _gotPlayerInScene = true;
            startPlayerPos = playerTr.transform.position;
        }

        // These handlers are added here and removed in OnDisable.
        CrossingEvents.OnOneStepAhead += new CrossingEvents.GameEvent(CrossingEvents_OnOneStepAhead);
        PWR_Manager.On_PlayerMovment += PWR_Manager_On_PlayerMovment;
        PWR_Manager.On_Golden_StepActivated += PWR_Manager_On_Golden_StepActivated;
        _lastT = Time.time;
    }

    /// <summary>
    /// Turns the golden-step UI on or off. The show branch runs only when the UI is hidden and the
    /// hide branch only when it is shown, so repeated true or false events do not restart the
    /// countdown.
    /// </summary>
    private void PWR_Manager_On_Golden_StepActivated(bool value)
    {
        if (value)
        {
            if (!_stepGold_IS_SHOWING)
            {
                startTimeBoot = goldTime;
                stepGold_fx.gameObject.SetActive(true);
                mainStepGold_G.SetActive(true);
                stepGold_L.text = string.Format("{0:00}", startTimeBoot);
                stepGold_Wiget.alpha = 1;
                _stepGold_IS_SHOWING = true;
                StartCoroutine(startStepGold_timer());
            }
        }
        else
        {
            // Hiding also resets the counter, so the next activation starts again from goldTime.
            if (_stepGold_IS_SHOWING)
            {
                stepGold_fx.gameObject.SetActive(false);
                stepGold_Wiget.alpha = 0;
                mainStepGold_G.SetActive(false);
                _stepGold_IS_SHOWING = false;
                startTimeBoot = goldTime;
            }
        }
    }

    /// <summary>
    /// Runs on each movement while the golden step is shown: it restarts the particle burst,
    /// bounces the coin sprite and awards a coin through PWR_Manager.
    /// </summary>
    private void animateGoldStep_UI()
    {
        stepGold_fx.Stop();
        // Finishing the previous bounce by its id first keeps fast moves from stacking tweens on
        // the same sprite.
        HOTween.Complete("PWRboot_anim");
        // Moves the sprite to local y -7 and back in two 0.05 s yoyo loops. The x and z values
        // come from startBootPos, which was captured in Init.
        HOTween.To(stepGold_Sp_tr, .05f, new TweenParms().Prop("localPosition", new Vector3(startBootPos.x,-7f,startBootPos.z)).Id("PWRboot_anim").Loops(2, LoopType.Yoyo));
        stepGold_fx.Play();
        PWR_Manager.On_PWR_AddGoldCoin_Func();
    }


    /// <summary>
    /// Counts down once per second. Starting at 5, the label goes 04, 03, 02, 01, 00 over four
    /// seconds, and after one more second the else branch ends the golden step, so the power lasts
    /// about goldTime seconds.
    /// </summary>
    private IEnumerator startStepGold_timer()
    {
        while (true)
        {
            if (startTimeBoot > 0)
            {
                startTimeBoot--;
                stepGold_L.text = string.Format("{0:00}", startTimeBoot);
            }
            else
            {
                // Ends the golden step through PWR_Manager instead of hiding the UI directly, then
                // stops the coroutine.
                PWR_Manager.On_Golden_StepActivated_Func(false);
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }
    }


    /// <summary>
    /// Up and NONE keep the forward streak going; Down, Left and Right break it.
    /// </summary>
    private void PWR_Manager_On_PlayerMovment(TOUCH_DIR movingToward)
    {
        if (movingToward == TOUCH_DIR.Up || movingToward == TOUCH_DIR.NONE)
        {
            _isgoingStraight = true;
        }
        else
        {
            // The streak is reset here, on the move, and analyzePlayer only increments it on the
            // next step.
            _goingUpIn_ARow = 0;
            _isgoingStraight = false;
        }

        if (_stepGold_IS_SHOWING)
        {
            animateGoldStep_UI();
        }
    }

    void OnDisable()
    {
        CrossingEvents.OnOneStepAhead -= new CrossingEvents.GameEvent(CrossingEvents_OnOneStepAhead);
        PWR_Manager.On_PlayerMovment -= PWR_Manager_On_PlayerMovment;
        PWR_Manager.On_Golden_StepActivated -= PWR_Manager_On_Golden_StepActivated;
    }



    /// <summary>
    /// Runs on every forward step: it counts the step, measures the time since the last praise, and
    /// checks the streak even before Init. The markers are only tested after Init.
    /// </summary>
    void CrossingEvents_OnOneStepAhead()
    {
        player_FWD_num++;
        // _lastT is updated only when praise is shown (and in Awake), so this is the time since
        // the last praise text, not since the last step.
        _timeDelta = Time.time - _lastT;
        analyzePlayer();

        if (_is_init)
        {
            test_NearBestScore(player_FWD_num);
            test_ScoreSteps(player_FWD_num);
        }
    }

    /// <summary>
    /// Picks a praise level from the streak, but only after Init, when no praise is fading and at
    /// least _timeMin seconds have passed. Example: at the 15th straight step, 6 s after the last
    /// text, level 2 is shown. Streaks of 1–6 show nothing, but they still count up.
    /// </summary>
    private void analyzePlayer()
    {
        if (_isgoingStraight && _is_init)
        {
            _goingUpIn_ARow++;
            if (_anim_On == false)
            {
                if (_timeDelta >= _timeMin)
                {
                    if (_goingUpIn_ARow >= 7 && _goingUpIn_ARow < 12)
                    {
                        _anim_On = true;
                        showMotivateText(1);
                    }
                    else if (_goingUpIn_ARow >= 12 && _goingUpIn_ARow < 20)
                    {
                        _anim_On = true;
                        showMotivateText(2);
                    }
                    else if (_goingUpIn_ARow >= 20 && _goingUpIn_ARow < 10000)
                    {
                        _anim_On = true;
                        showMotivateText(3);
                    }
                }
            }
        }
    }

    #region showMotivationText functions
    /// <summary>
    /// Places the label at a random spot and tilt, fills in a random word and colour from the
    /// chosen pool, then drifts it up 50 units over 1.5 s while fading it out over 3.7 s. The
    /// fade's completion lets analyzePlayer show the next one.
    /// </summary>
    private void showMotivateText(int _level)
    {
        _lastT = Time.time;
        if (_level == 1)
        {
            _temp = _motivateArr_Level01;
        }
        else if (_level == 2)
        {
            _temp = _motivateArr_Level02;
        }
        else if (_level == 3)
        {
            _temp = _motivateArr_Level03;
        }
        // Int Random.Range excludes its maximum, so positions fall in -200..199 and the tilt in
        // -21..23 degrees.
        randomPos_X = Random.Range(-200, 200);
        randomPos_Y = Random.Range(-200, 200);
        randomAngle_Z = Random.Range(-21, 24);
        randAngle_V = new Vector3(0f, 0f, randomAngle_Z);

        motivate_L_tr.localPosition = new Vector3(randomPos_X, randomPos_Y, 0f);
        motivate_L_tr.localRotation = Quaternion.Euler(randAngle_V);
        rand_MotivateNum = Random.Range(0, _temp.Length);
        motivate_L_s.text = _temp[rand_MotivateNum];
        r_moC = GetRandom_Color();
        // The colour includes alpha 255, which makes the label visible again after the previous
        // fade to 0.
        motivate_L_s.color = new Color32((byte)r_moC.x, (byte)r_moC.y, (byte)r_moC.z, (byte)r_moC.w);
        _tweenToV = new Vector3(randomPos_X, randomPos_Y + 50f, 0f);
        HOTween.To(motivate_L_tr, 1.5f, new TweenParms().Prop("localPosition", _tweenToV));
        HOTween.To(motivate_L_s, 3.7f, new TweenParms()
            .Prop("alpha", 0).OnComplete(delegate()
            {
               _anim_On=false;
            }));
    }

    /// <summary>
    /// Builds the marker text: a random word and the step number, doubled once for each i below
    /// _count/2. With _count 6 it doubles three times, so step 50 becomes eight copies of something
    /// like "Cool 50 ".
    /// </summary>
    private string multiplyStringText(int _step, int _count)
    {
        string _t = _step.ToString();
        _t = GetMotivation_str() + " " + _t + " ";
        for (int i = 0; i < _count * .5; i++)
        {
            _t += _t;
        }
        return _t;
    }
    #endregion

    #region textMesh_func
    private void setTextMesh(TextMesh[] _textMesh, string _text)
    {
        foreach (var item in _textMesh)
        {
            item.text = _text;
        }
    }
    #endregion

    #region test_NearBestScore_func
    /// <summary>
    /// Shows the best-score marker once the player is within 12 steps of the best score, and hides
    /// it again 12 steps past it. Example: best 40 shows at step 28 and hides at step 52. A best
    /// score of 12 or less never shows the marker.
    /// </summary>
    private void test_NearBestScore(int _player_FWD_num)
    {
        if (passed_BestScore == false)
        {
            if (best_CurrentScore > 12 && best_CurrentScore - 12 <= _player_FWD_num)
            {
                if (bestScore_obj.activeSelf == false)
                {
                    bestScore_obj.SetActive(true);
                    passed_BestScore = true;
                }
            }
        }
        else
        {
            if (passed_BestScore == true && best_CurrentScore <= _player_FWD_num - 12)
            {
                if (bestScore_obj.activeSelf == true)
                {
                    bestScore_obj.SetActive(false);
                }
            }
        }
    }

    #endregion

    #region test_ScoreSteps_func
    /// <summary>
    /// Shows the current step marker 12 steps before it is reached. Once the player is 8 steps past
    /// it, the marker moves on to the next multiple of 50. Example: target 50 appears at step 38,
    /// and at step 58 it moves to 100, gets new text and is hidden until step 88.
    /// </summary>
    private void test_ScoreSteps(int _player_FWD_num)
    {
        if (_player_FWD_num + 12 >= currentStepToReach && stepScore_obj.activeSelf == false)
        {
            stepScore_obj.SetActive(true);
        }
        else if (currentStepToReach + 8 <= _player_FWD_num && stepScore_obj.activeSelf == true)
        {
            // The marker is repositioned and retexted while it is still hidden, so it is ready
            // before it reappears.
            currentStepToReach += 50;
            stepScore_Tr.position = new Vector3(getCureent_Xvalue(currentStepToReach),
                                                   stepScore_Tr.position.y, stepScore_Tr.position.z);
            setTextMesh(stepScore_textMeshes, multiplyStringText(currentStepToReach, 6));

            stepScore_obj.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the next block of 50 marker positions. Block n covers steps 50·50·(n-1)+50 onward, and
    /// each marker sits (step)·32 units from the start x; for example, the first entry of block 1
    /// is startX + 1600 for step 50.
    /// </summary>
    private void setUp_Xpositions()
    {
        creationStep++;
        int _dif = 50 * (creationStep - 1);
        X_pos_arr = new float[50];
        for (int i = 0; i < 50; i++)
        {
            X_pos_arr[i] = startPlayerPos.x + ((i + _dif + 1) * 50) * 32;
        }
    }

    /// <summary>
    /// Turns a marker step into an index in the current block. Step 50 in block 1 gives index 0.
    /// Step 2550 gives index 50, which is out of range, so block 2 is built and index 0 there is
    /// 51·1600 units from the start, matching step 2550.
    /// </summary>
    private float getCureent_Xvalue(int _currentStepToReach)
    {
        int _loop_step = _currentStepToReach / 50 - 1 - ((creationStep - 1) * 50);
        if (_loop_step >= X_pos_arr.Length)
        {
            setUp_Xpositions();
            _loop_step = 0;
        }
        return X_pos_arr[_loop_step];
    }

    /// <summary>
    /// Does nothing unless Awake found a tagged player. It creates two copies of the prefab (best
    /// score and step marker), places them and hides them, then caches the praise label and
    /// golden-step UI objects. _is_init is set last, so step events use none of these objects
    /// before they exist.
    /// </summary>
    public void Init(int bestScore, GameObject TextDataPrefab)
    {
        if (_gotPlayerInScene)
        {
            best_CurrentScore = bestScore;
            bestScore_obj = (GameObject)Instantiate(TextDataPrefab, TextDataPrefab.transform.position, Quaternion.identity);
            bestScore_textMeshes = bestScore_obj.GetComponentsInChildren<TextMesh>();
            setTextMesh(bestScore_textMeshes, "Best Score Best Score Best Score Best Score Best Score Best Score Best Score ");

            // Uses the same 32 units per step as the step markers, so the best-score text lines up
            // with the best step reached.
            bestScore_V3 = new Vector3(best_CurrentScore * (32) + startPlayerPos.x, bestScore_obj.transform.position.y, bestScore_obj.transform.position.z);
            bestScore_obj.transform.position = bestScore_V3;
            bestScore_obj.SetActive(false);
            // The first block must be built before getCureent_Xvalue is called below.
            setUp_Xpositions();

            stepScore_obj = (GameObject)Instantiate(TextDataPrefab, TextDataPrefab.transform.position, Quaternion.identity);
            stepScore_Tr = stepScore_obj.transform;
            stepScore_Tr.position = new Vector3(getCureent_Xvalue(currentStepToReach),
                                                      stepScore_Tr.position.y, stepScore_Tr.position.z);
            stepScore_textMeshes = stepScore_obj.GetComponentsInChildren<TextMesh>();

            setTextMesh(stepScore_textMeshes, multiplyStringText(currentStepToReach, 6));

            stepScore_obj.SetActive(false);

            motivateLabel = GameObject.FindGameObjectWithTag("motivate_label");
            if (motivateLabel != null)
            {
                motivate_L_tr = motivateLabel.transform;
                motivate_L_s = motivateLabel.GetComponent<UILabel>();
                // The label starts invisible; showMotivateText makes it visible through its colour
                // alpha.
                motivate_L_s.alpha = 0;
            }
            mainStepGold_G = GameObject.Find("StepGold_FX_G");
            if (mainStepGold_G != null)
            {
                stepGold_Wiget = mainStepGold_G.GetComponent<UIWidget>();
                stepGold_fx = stepGold_Wiget.transform.FindChild("StepGoldCoin_2dFX").GetComponent<ParticleSystem>();
                stepGold_fx.gameObject.SetActive(false);
                stepGold_Sp = stepGold_Wiget.transform.FindChild("Sprite_StepGold").GetComponent<UISprite>();
                stepGold_Sp_tr = stepGold_Sp.transform;
                startBootPos = stepGold_Sp_tr.localPosition;
                stepGold_L = stepGold_Wiget.transform.FindChild("StepTimeLabel").GetComponent<UILabel>();
                // The golden-step UI starts hidden and is only shown by the activation event.
                mainStepGold_G.SetActive(false);
                _stepGold_IS_SHOWING = false;
            }
            _is_init = true;
        }
    }
    #endregion
}
