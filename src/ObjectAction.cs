/*
 * Plays scripted multi-step animations on the attached GameObject. A static table, loaded once
 * from JSON by InitActionData, holds for each ActionType a list of step groups written as text.
 * SetAction parses the group list for the chosen type into Step objects, and Update walks through
 * it frame by frame. Within a group, each step starts when the group timer reaches its StepStart.
 * Steps run through iTween tweens, coroutines or spawned prefabs, and each one flags itself done
 * through StepCompleteCallback. When every step in a group is done, Next moves on, and after the
 * last group Complete restores, loops or stops the action and raises the completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ObjectAction : MonoBehaviour
{
    /// <summary>
    /// Raised by Complete each time the whole action finishes, so a looping action raises it once
    /// per pass.
    /// </summary>
    public delegate void ActionComplete(string aID, GameObject aTargetObj, ActionType aType);
    /// <summary>
    /// Raised from Update once per mark per pass. aTime is the mark's own scheduled time, not the
    /// elapsed time at which it fired.
    /// </summary>
    public delegate void ActionMark(string aID, GameObject aTargetObj, ActionType aType, float aTime, string aData);

    /// <summary>
    /// Shared by every instance and null until InitActionData runs. SetAction reads it, so
    /// IsInitData should be true before any action is set.
    /// </summary>
    private static ActionData iData = null;
    /// <summary>
    /// Camera moved by CAM_SHAKE steps. These steps are skipped when it is null.
    /// </summary>
    private static Camera iActionCam = null;
    private static Camera iCloseUpCam = null;

    private bool iIsTurnZ = false;
    /// <summary>
    /// Yaw in degrees applied to EFFECT and EFFECTFOLLOW objects right after they spawn. Because
    /// they spawn with identity rotation, this turns them about the world Y axis; 0 leaves them
    /// unrotated.
    /// </summary>
    private float iEffectNeedTurn = 0f;

    public bool turnZ
    {
        get { return iIsTurnZ; }
        set { iIsTurnZ = value; }
    }

    public float EffectNeedTurn
    {
        get { return iEffectNeedTurn; }
        set { iEffectNeedTurn = value; }
    }
    /// <summary>
    /// Set by SetAction and cleared by Stop or by a non-looping Complete. Update only advances
    /// groups while it is true.
    /// </summary>
    private bool iIsRun = false;

    /// <summary>
    /// The integer values index the ActionData table, so APPEAR reads entry 0 and DROP reads entry
    /// 9. NOONE marks an idle component and makes Update return at once.
    /// </summary>
    public enum ActionType
    {
        NOONE = -1,
        APPEAR = 0,
        ATTACK = 1,
        MAGIC = 2,
        CONJURE = 3,
        INJURED = 4,
        MAGIC_FIREBALL = 5,
        MAGIC_LIGHTNING = 6,
        MOVE = 7,
        DEAD = 8,
        DROP = 9,
    }

    public enum StepType
    {
        POS,
        ROT,
        SCA,
        LOOKTO,
        MOVE,
        CIRCLE,
        SHAKE,
        DISAPPEAR,
        EFFECT,
        EFFECTFOLLOW,
        ANIMATION,
        PLAYANIMATION,
        CAM_SHAKE,
        CAM_CLOSEUP,
        WAIT
    }

    private ActionType iActionType = ActionType.NOONE;

    /// <summary>
    /// iActionTimer counts seconds since the action began or last looped and is compared with mark
    /// times. iStepTimer counts seconds since the current group began, is reset by Next, and is
    /// compared with each step's StepStart.
    /// </summary>
    private float iActionTimer = 0f;
    private float iStepTimer = 0f;

    private bool iIsLoop = false;
    private bool iIsRecovery = false;
    /// <summary>
    /// Index of the running group in iActionData. It equals Count once the last group has finished
    /// and no loop has reset it.
    /// </summary>
    private int iCurrentStep = 0;

    private string iActionParameter = "";

    /// <summary>
    /// World position captured by SetAction. Stop and recovery put the object back here.
    /// </summary>
    private Vector3 iSelfPos;

    /// <summary>
    /// Empty GameObject holding a copy of the transform taken at SetAction. Stop and recovery
    /// restore rotation and scale from it. POS and effect steps move it to the current position
    /// first, so TransformPoint reads offsets in a frame using the starting rotation and scale.
    /// </summary>
    private GameObject iSelfClone = null;

    private GameObject iTarget = null;

    /// <summary>
    /// One parsed step, written as space-separated tokens "Kind IsTime StepStart TimeOrSpeed Name X
    /// Y Z [Ease]". For example, "Pos true 0.5 1 fx 0 0 2 linear" starts 0.5 s into its group,
    /// tweens for 1 s to local offset (0,0,2), and eases linearly. Name must be present even when
    /// the kind does not use it.
    /// </summary>
    public class Step
    {
        public StepType Type;

        /// <summary>
        /// Seconds after the group begins at which Update calls ExecuteStep for this step.
        /// </summary>
        public float StepStart;
        public bool IsStart;
        public bool IsComplete;

        /// <summary>
        /// IsTime chooses whether token 3 fills StepTime or StepSpeed, and only one of the two is
        /// set. Kinds that read only StepTime, such as SHAKE, LOOKTO, DISAPPEAR, WAIT and the
        /// effect kinds, get 0 unless IsTime is true.
        /// </summary>
        public bool IsTime;
        public float StepTime;
        public float StepSpeed;

        /// <summary>
        /// Meaning depends on kind. It is a local offset for POS and the effects, added Euler
        /// angles for ROT, a target scale for SCA, a world point for LOOKTO and MOVE, and a shake
        /// amplitude for SHAKE and CAM_SHAKE.
        /// </summary>
        public Vector3 StepData;

        public string Name;
        public iTween.EaseType EaseType;

        /// <summary>
        /// Needs at least eight tokens, or the indexing throws. Because Split(' ') turns doubled
        /// spaces into empty tokens, the positions would shift. An unrecognised kind word leaves
        /// Type at its default, POS. Numbers go through Convert.ToSingle with the current culture.
        /// </summary>
        public void Init(string aData)
        {
            IsStart = false;
            IsComplete = false;

            string[] params_arr = aData.Split(' ');
            if (params_arr[0].Equals("Pos"))
            {
                Type = StepType.POS;
            }
            else if (params_arr[0].Equals("Rot"))
            {
                Type = StepType.ROT;
            }
            else if (params_arr[0].Equals("Sca"))
            {
                Type = StepType.SCA;
            }
            else if (params_arr[0].Equals("Look"))
            {
                Type = StepType.LOOKTO;
            }
            else if (params_arr[0].Equals("Move"))
            {
                Type = StepType.MOVE;
            }
            else if (params_arr[0].Equals("Shake"))
            {
                Type = StepType.SHAKE;
            }
            else if (params_arr[0].Equals("Disappear"))
            {
                Type = StepType.DISAPPEAR;
            }
            else if (params_arr[0].Equals("Effect"))
            {
                Type = StepType.EFFECT;
            }
            else if (params_arr[0].Equals("EffectFollow"))
            {
                Type = StepType.EFFECTFOLLOW;
            }
            else if (params_arr[0].Equals("Animation"))
            {
                Type = StepType.ANIMATION;
            }
            else if (params_arr[0].Equals("PlayAnimation"))
            {
                Type = StepType.PLAYANIMATION;
            }
            else if (params_arr[0].Equals("CamShake"))
            {
                Type = StepType.CAM_SHAKE;
            }
            else if (params_arr[0].Equals("CamCloseUp"))
            {
                Type = StepType.CAM_CLOSEUP;
            }
            else if (params_arr[0].Equals("Wait"))
            {
                Type = StepType.WAIT;
            }

            IsTime = Convert.ToBoolean(params_arr[1]);
            StepStart = Convert.ToSingle(params_arr[2]);
            if (IsTime)
            {
                StepTime = Convert.ToSingle(params_arr[3]);
            }
            else
            {
                StepSpeed = Convert.ToSingle(params_arr[3]);
            }
            Name = params_arr[4];
            StepData = new Vector3(Convert.ToSingle(params_arr[5]), Convert.ToSingle(params_arr[6]), Convert.ToSingle(params_arr[7]));

            // With no ninth token the ease is easeOutExpo. A ninth token not in this list gives
            // linear, so "easeOutExpo" written out explicitly becomes linear.
            if (params_arr.Length > 8)
            {
                if (params_arr[8].Equals("linear"))
                {
                    EaseType = iTween.EaseType.linear;
                }
                else if (params_arr[8].Equals("spring"))
                {
                    EaseType = iTween.EaseType.spring;
                }
                else if (params_arr[8].Equals("easeInQuad"))
                {
                    EaseType = iTween.EaseType.easeInQuad;
                }
                else if (params_arr[8].Equals("easeInOutQuad"))
                {
                    EaseType = iTween.EaseType.easeInOutQuad;
                }
                else if (params_arr[8].Equals("easeOutQuad"))
                {
                    EaseType = iTween.EaseType.easeOutQuad;
                }
                else if (params_arr[8].Equals("easeInQuint"))
                {
                    EaseType = iTween.EaseType.easeInQuint;
                }
                else if (params_arr[8].Equals("easeInOutQuart"))
                {
                    EaseType = iTween.EaseType.easeInOutQuart;
                }
                else if (params_arr[8].Equals("easeOutQuint"))
                {
                    EaseType = iTween.EaseType.easeOutQuint;
                }
                else if (params_arr[8].Equals("easeInCirc"))
                {
                    EaseType = iTween.EaseType.easeInCirc;
                }
                else if (params_arr[8].Equals("easeInOutCirc"))
                {
                    EaseType = iTween.EaseType.easeInOutCirc;
                }
                else if (params_arr[8].Equals("easeOutCirc"))
                {
                    EaseType = iTween.EaseType.easeOutCirc;
                }
                else if (params_arr[8].Equals("easeInBack"))
                {
                    EaseType = iTween.EaseType.easeInBack;
                }
                else if (params_arr[8].Equals("easeInOutBack"))
                {
                    EaseType = iTween.EaseType.easeInOutBack;
                }
                else if (params_arr[8].Equals("easeOutBack"))
                {
                    EaseType = iTween.EaseType.easeOutBack;
                }
                else if (params_arr[8].Equals("easeInBounce"))
                {
                    EaseType = iTween.EaseType.easeInBounce;
                }
                else if (params_arr[8].Equals("easeInOutBounce"))
                {
                    EaseType = iTween.EaseType.easeInOutBounce;
                }
                else if (params_arr[8].Equals("easeOutBounce"))
                {
                    EaseType = iTween.EaseType.easeOutBounce;
                }
                else
                {
                    EaseType = iTween.EaseType.linear;
                }
            }
            else
            {
                EaseType = iTween.EaseType.easeOutExpo;
            }
        }

        /// <summary>
        /// Rebuilds the same token format that Init reads. Ease types missing from this list,
        /// including the default easeOutExpo, add no token, so such a step reads back as
        /// easeOutExpo.
        /// </summary>
        public string ToString()
        {
            string lre_content = string.Empty;
            if (Type == StepType.POS)
            {
                lre_content += "Pos";
            }
            else if (Type == StepType.ROT)
            {
                lre_content += "Rot";
            }
            else if (Type == StepType.SCA)
            {
                lre_content += "Sca";
            }
            else if (Type == StepType.LOOKTO)
            {
                lre_content += "Look";
            }
            else if (Type == StepType.MOVE)
            {
                lre_content += "Move";
            }
            else if (Type == StepType.SHAKE)
            {
                lre_content += "Shake";
            }
            else if (Type == StepType.DISAPPEAR)
            {
                lre_content += "Disappear";
            }
            else if (Type == StepType.EFFECT)
            {
                lre_content += "Effect";
            }
            else if (Type == StepType.EFFECTFOLLOW)
            {
                lre_content += "EffectFollow";
            }
            else if (Type == StepType.ANIMATION)
            {
                lre_content += "Animation";
            }
            else if (Type == StepType.PLAYANIMATION)
            {
                lre_content += "PlayAnimation";
            }
            else if (Type == StepType.CAM_SHAKE)
            {
                lre_content += "CamShake";
            }
            else if (Type == StepType.CAM_CLOSEUP)
            {
                lre_content += "CamCloseUp";
            }
            else if (Type == StepType.WAIT)
            {
                lre_content += "Wait";
            }

            lre_content += " " + IsTime.ToString();
            lre_content += " " + StepStart.ToString();
            if (IsTime)
            {
                lre_content += " " + StepTime;
            }
            else
            {
                lre_content += " " + StepSpeed;
            }
            lre_content += " " + Name;
            lre_content += " " + StepData.x + " " + StepData.y + " " + StepData.z;
            if (EaseType == iTween.EaseType.linear)
            {
                lre_content += " linear";
            }
            else if (EaseType == iTween.EaseType.spring)
            {
                lre_content += " spring";
            }
            else if (EaseType == iTween.EaseType.easeInQuad)
            {
                lre_content += " easeInQuad";
            }
            else if (EaseType == iTween.EaseType.easeInOutQuad)
            {
                lre_content += " easeInOutQuad";
            }
            else if (EaseType == iTween.EaseType.easeOutQuad)
            {
                lre_content += " easeOutQuad";
            }
            else if (EaseType == iTween.EaseType.easeInQuint)
            {
                lre_content += " easeInQuint";
            }
            else if (EaseType == iTween.EaseType.easeInOutQuart)
            {
                lre_content += " easeInOutQuart";
            }
            else if (EaseType == iTween.EaseType.easeOutQuint)
            {
                lre_content += " easeOutQuint";
            }
            else if (EaseType == iTween.EaseType.easeInCirc)
            {
                lre_content += " easeInCirc";
            }
            else if (EaseType == iTween.EaseType.easeInOutCirc)
            {
                lre_content += " easeInOutCirc";
            }
            else if (EaseType == iTween.EaseType.easeOutCirc)
            {
                lre_content += " easeOutCirc";
            }
            else if (EaseType == iTween.EaseType.easeInBack)
            {
                lre_content += " easeInBack";
            }
            else if (EaseType == iTween.EaseType.easeInOutBack)
            {
                lre_content += " easeInOutBack";
            }
            else if (EaseType == iTween.EaseType.easeOutBack)
            {
                lre_content += " easeOutBack";
            }
            else if (EaseType == iTween.EaseType.easeInBounce)
            {
                lre_content += " easeInBounce";
            }
            else if (EaseType == iTween.EaseType.easeInOutBounce)
            {
                lre_content += " easeInOutBounce";
            }
            else if (EaseType == iTween.EaseType.easeOutBounce)
            {
                lre_content += " easeOutBounce";
            }
            return lre_content;
        }

        /// <summary>
        /// IsStart stops Update from calling ExecuteStep twice for the same step. Reset clears both
        /// flags so a loop can replay the step.
        /// </summary>
        public void Start()
        {
            IsStart = true;
            IsComplete = false;
        }

        public void Complete()
        {
            IsComplete = true;
        }

        public void Reset()
        {
            IsStart = false;
            IsComplete = false;
        }
    }

    /// <summary>
    /// A timed callback point within an action. IsMark keeps it from firing twice in one pass, and
    /// Complete clears the flag when looping.
    /// </summary>
    private class Mark
    {
        public float MarkTime;
        public string MarkData;
        public bool IsMark;

        public Mark(float aMarkTime, string aMarkData)
        {
            IsMark = false;
            MarkData = aMarkData;
            MarkTime = aMarkTime;
        }
    }

    /// <summary>
    /// Outer list is the groups, run one after another. Each inner list holds steps that run at the
    /// same time, each at its own StepStart.
    /// </summary>
    private List<List<Step>> iActionData = null;
    private string iID = string.Empty;
    private ActionComplete iCompleteCallback = null;
    private ActionMark iMarkCallback = null;
    private List<Mark> iMarkList = null;

    /// <summary>
    /// 初始化動畫資料(遊戲開始時呼叫一次)
    /// </summary>
    public static void InitActionData(string aData, Camera aActionCam, Camera aCloseUpCam)
    {
        // Expects an object whose "data" array is indexed by ActionType value. Each entry is an
        // object with its own "data" string array, where each string is one group with its steps
        // separated by '/'.
        JsonData lre_action = JsonMapper.ToObject(aData);
        iData = new ActionData();
        iData.ReadJson(lre_action);

        iActionCam = aActionCam;
        iCloseUpCam = aCloseUpCam;
    }

    /// <summary>
    /// 取得是否有初始化動畫資料
    /// </summary>
    public static Boolean IsInitData()
    {
        if (iData == null)
        {
            return false;
        }
        return true;
    }

    void Start()
    {

    }

    void OnDestory()
    {
        if (iSelfClone != null)
        {
            GameObject.Destroy(iSelfClone);
        }
    }

    /// <summary>
    /// 取得動作種類
    /// </summary>
    public ActionType GetActionType()
    {
        return iActionType;
    }

    /// <summary>
    /// 設定動畫種類與參數
    /// </summary>
    public void SetAction(string aID, ActionType aAction, string aParameter, bool aIsLoop, bool aIsRecovery, ActionComplete aCallback, ActionMark aMarkCallback)
    {
        // Takes a fresh snapshot of the transform on every call. The previous snapshot object is
        // destroyed first so repeated calls do not leave empty objects in the scene.
        if (this.gameObject != null)
        {
            if (iSelfClone != null)
            {
                GameObject.DestroyObject(iSelfClone);
            }

            iSelfClone = new GameObject();
            iSelfClone.transform.position = this.gameObject.transform.position;
            iSelfClone.transform.rotation = this.gameObject.transform.rotation;
            iSelfClone.transform.localScale = this.gameObject.transform.localScale;

            iSelfPos = this.gameObject.transform.position;
        }

        iID = aID;
        iIsRun = true;
        iActionType = aAction;
        iIsLoop = aIsLoop;
        iIsRecovery = aIsRecovery;
        iActionParameter = aParameter;
        iCompleteCallback = aCallback;
        iMarkCallback = aMarkCallback;
        // Init replaces the mark list, so AddMark has to be called after SetAction, not before.
        Init(iData.GetData(iActionType));

        switch (iActionType)
        {
            // For MOVE the parameter string is parsed as one more step and added as a final
            // one-step group after the table's groups. For example, "Move true 0 2 fx 5 0 3" moves
            // to world (5,0,3) over 2 s while facing the direction of travel.
            case ActionType.MOVE:
                List<ObjectAction.Step> data_list = new List<ObjectAction.Step>();
                ObjectAction.Step data = new ObjectAction.Step();
                data.Init(aParameter);
                data_list.Add(data);
                iActionData.Add(data_list);
                break;
        }
    }

    public void SetTarget(GameObject aTarget)
    {
        iTarget = aTarget;
    }

    public GameObject GetTarget()
    {
        return iTarget;
    }

    /// <summary>
    /// 追加mark
    /// </summary>
    public void AddMark(float aTime, string aData)
    {
        // Marks are dropped if no action has been set yet. They are measured from the action's
        // start, not from a group's start, and are discarded by the next SetAction.
        if (iMarkList != null)
        {
            iMarkList.Add(new Mark(aTime, aData));
        }
    }

    /// <summary>
    /// 取得動畫是否正在執行?
    /// </summary>
    public bool IsRun()
    {
        return iIsRun;
    }

    /// <summary>
    /// Resets timers and position, then builds one group per string, splitting on '/'. For example,
    /// "Pos true 0 0.5 fx 0 0 1/Shake true 0.2 0.3 fx 0.1 0.1 0" makes a two-step group in which
    /// the shake begins 0.2 s in. With an empty array there are no groups, so the first Update
    /// completes the action.
    /// </summary>
    private void Init(string[] aData)
    {
        iActionTimer = 0f;
        iStepTimer = 0f;
        iCurrentStep = 0;
        iActionData = new List<List<Step>>();
        for (int i = 0; i < aData.Length; i++)
        {
            List<Step> lre_data = new List<Step>();
            string[] lre_split = aData[i].Split(new char[] { '/' });
            for (int j = 0; j < lre_split.Length; j++)
            {
                Step lre_step = new Step();
                lre_step.Init(lre_split[j]);
                lre_data.Add(lre_step);
            }
            iActionData.Add(lre_data);
        }

        iMarkList = new List<Mark>();
    }

    public void Update()
    {
        if (iActionData == null || iActionType == ActionType.NOONE)
        {
            return;
        }

        // APPEAR is exempt from this early return, so after it finishes its timers keep running
        // and any unfired marks can still fire.
        if (iActionType != ActionType.APPEAR)
        {
            if (iCurrentStep >= iActionData.Count && !iIsLoop)
            {
                return;
            }
        }

        // Time is added before any step is checked, so a step with StepStart 0 starts on the first
        // Update after SetAction.
        iActionTimer += Time.deltaTime;
        iStepTimer += Time.deltaTime;

        // Marks fire in list order, not time order, when several come due in one frame. A mark is
        // only flagged as fired when a callback exists.
        for (int i = 0; i < iMarkList.Count; i++)
        {
            if (iMarkList[i].IsMark == false && iMarkList[i].MarkTime <= iActionTimer)
            {
                if (iMarkCallback != null)
                {
                    iMarkCallback(iID, this.gameObject, iActionType, iMarkList[i].MarkTime, iMarkList[i].MarkData);
                    iMarkList[i].IsMark = true;
                }
            }
        }

        // CurrentStepComplete returns true when the index is past the end; once a non-looping
        // action has completed (iIsRun false), Next and Complete do not run again.
        if (iIsRun && CurrentStepComplete())
        {
            // Next runs in the frame the group finishes. The following group's steps start on a
            // later frame at the earliest, because ExecuteStep is only reached in the else branch.
            Next();
        }
        else
        {
            if (iActionData.Count > 0 && (iActionData.Count - 1) >= iCurrentStep)
            {
                List<Step> lre_step = iActionData[iCurrentStep];
                for (int i = 0; i < lre_step.Count; i++)
                {
                    // A step started in this frame is not checked for timed completion until the
                    // next frame.
                    if (lre_step[i].IsStart == false && iStepTimer >= lre_step[i].StepStart)
                    {
                        ExecuteStep(lre_step[i]);
                    }
                    else
                    {
                        if (lre_step[i].IsStart && lre_step[i].IsComplete == false)
                        {
                            // EFFECT and EFFECTFOLLOW steps have no tween to report back, and
                            // ANIMATION steps complete as soon as they start. Here they are closed
                            // once start plus StepTime has passed.
                            if (lre_step[i].Type == StepType.EFFECT || lre_step[i].Type == StepType.EFFECTFOLLOW || lre_step[i].Type == StepType.ANIMATION)
                            {
                                if (lre_step[i].StepStart + lre_step[i].StepTime <= iStepTimer)
                                {
                                    StepCompleteCallback(lre_step[i]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances to the next group and restarts the group timer. For example, with 3 groups,
    /// finishing index 2 makes iCurrentStep 3, which is past the end and calls Complete.
    /// </summary>
    private void Next()
    {
        iCurrentStep++;
        iStepTimer = 0f;
        if (iActionData.Count <= 0)
        {
            Complete();
        }
        else
        {
            if ((iActionData.Count - 1) < iCurrentStep)
            {
                Complete();
            }
        }
    }

    /// <summary>
    /// A group with no steps counts as done at once, so it costs one frame.
    /// </summary>
    private bool CurrentStepComplete()
    {
        if (iActionData.Count <= 0 || (iActionData.Count - 1) < iCurrentStep)
        {
            return true;
        }

        List<Step> lre_step = iActionData[iCurrentStep];
        for (int i = 0; i < lre_step.Count; i++)
        {
            if (lre_step[i].IsComplete == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Puts the object back at its snapshot transform, drops the snapshot and goes idle, after
    /// which Update returns early. No completion callback is raised.
    /// </summary>
    public void Stop()
    {
        if (iIsRun)
        {
            this.gameObject.transform.position = iSelfPos;
            this.gameObject.transform.rotation = iSelfClone.transform.rotation;
            this.gameObject.transform.localScale = iSelfClone.transform.localScale;

            if (iSelfClone != null)
            {
                GameObject.DestroyObject(iSelfClone);
            }
            iIsRun = false;
            iActionType = ActionType.NOONE;
        }
    }

    /// <summary>
    /// With recovery the transform is restored before either branch. Looping clears every step and
    /// mark flag and both timers so group 0 replays on the next frame. The callback fires in both
    /// cases.
    /// </summary>
    public void Complete()
    {
        if (iIsRecovery)
        {
            this.gameObject.transform.position = iSelfPos;
            this.gameObject.transform.rotation = iSelfClone.transform.rotation;
            this.gameObject.transform.localScale = iSelfClone.transform.localScale;
        }

        if (iIsLoop)
        {
            iActionTimer = 0;
            for (int i = 0; i < iActionData.Count; i++)
            {
                for (int j = 0; j < iActionData[i].Count; j++)
                {
                    iActionData[i][j].Reset();
                }
            }

            for (int i = 0; i < iMarkList.Count; i++)
            {
                iMarkList[i].IsMark = false;
            }

            iStepTimer = 0;
            iCurrentStep = 0;
        }
        else
        {
            iIsRun = false;
        }

        if (iCompleteCallback != null)
        {
            iCompleteCallback(iID, this.gameObject, iActionType);
        }
    }

    /// <summary>
    /// Destroys the snapshot object so it does not outlive this component.
    /// </summary>
    void OnDestroy()
    {
        if (iSelfClone != null)
        {
            GameObject.DestroyObject(iSelfClone);
        }
    }

    /// <summary>
    /// The step is flagged as started before dispatch. For tween kinds, iTween sends the
    /// StepCompleteCallback message to this object with the Step as its argument when the tween
    /// ends, and that flags the step done.
    /// </summary>
    private void ExecuteStep(Step aTarget)
    {
        aTarget.Start();
        switch (aTarget.Type)
        {
            case StepType.POS:
                {
                    // Because the snapshot is moved to the current position, the offset follows
                    // where the object now is but uses the starting rotation and scale. For
                    // example, at (10,0,0) turned 90° about Y with unit scale, offset (0,0,2)
                    // targets (12,0,0).
                    iSelfClone.transform.position = this.gameObject.transform.position;
                    if (aTarget.IsTime)
                    {
                        iTween.MoveTo(this.gameObject, iTween.Hash(
                            "position", iSelfClone.transform.TransformPoint(aTarget.StepData),
                            "time", aTarget.StepTime,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    else
                    {
                        iTween.MoveTo(this.gameObject, iTween.Hash(
                            "position", iSelfClone.transform.TransformPoint(aTarget.StepData),
                            "speed", aTarget.StepSpeed,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    break;
                }
            case StepType.ROT:
                {
                    // iTween adds these Euler degrees to the current rotation rather than setting
                    // an absolute one.
                    if (aTarget.IsTime)
                    {
                        iTween.RotateAdd(this.gameObject, iTween.Hash(
                            "amount", aTarget.StepData,
                            "time", aTarget.StepTime,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    else
                    {
                        iTween.RotateAdd(this.gameObject, iTween.Hash(
                            "amount", aTarget.StepData,
                            "speed", aTarget.StepSpeed,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    break;
                }
            case StepType.SCA:
                {
                    // Tweens to this absolute local scale, not a multiple of the current one.
                    if (aTarget.IsTime)
                    {
                        iTween.ScaleTo(this.gameObject, iTween.Hash(
                            "scale", aTarget.StepData,
                            "time", aTarget.StepTime,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    else
                    {
                        iTween.ScaleTo(this.gameObject, iTween.Hash(
                            "scale", aTarget.StepData,
                            "speed", aTarget.StepSpeed,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    break;
                }
            // Always uses StepTime, even when IsTime is false.
            case StepType.SHAKE:
                {
                    iTween.ShakePosition(this.gameObject, iTween.Hash(
                        "amount", aTarget.StepData,
                        "time", aTarget.StepTime,
                        "easetype", aTarget.EaseType,
                        "onComplete", "StepCompleteCallback",
                        "onCompleteTarget", this.gameObject,
                        "onCompleteParams", aTarget
                        ));
                    break;
                }
            // StepData is a world-space point for the object to turn and face.
            case StepType.LOOKTO:
                {
                    iTween.LookTo(this.gameObject, iTween.Hash(
                        "looktarget", aTarget.StepData,
                        "time", aTarget.StepTime,
                        "easetype", aTarget.EaseType,
                        "onComplete", "StepCompleteCallback",
                        "onCompleteTarget", this.gameObject,
                        "onCompleteParams", aTarget
                        ));
                    break;
                }
            case StepType.MOVE:
                {
                    // Unlike POS, StepData here is an absolute world position. orienttopath turns
                    // the object along its path.
                    if (aTarget.IsTime)
                    {
                        iTween.MoveTo(this.gameObject, iTween.Hash(
                            "position", aTarget.StepData,
                            "time", aTarget.StepTime,
                            "orienttopath", true,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    else
                    {
                        iTween.MoveTo(this.gameObject, iTween.Hash(
                            "position", aTarget.StepData,
                            "speed", aTarget.StepSpeed,
                            "orienttopath", true,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    break;
                }
            case StepType.CIRCLE: break;
            case StepType.DISAPPEAR:
                {
                    // Fades to alpha 0 over StepTime. No easetype is passed.
                    iTween.FadeTo(this.gameObject, iTween.Hash(
                        "time", aTarget.StepTime,
                        "alpha", 0,
                        "onComplete", "StepCompleteCallback",
                        "onCompleteTarget", this.gameObject,
                        "onCompleteParams", aTarget));
                    break;
                }
            case StepType.EFFECT:
                {
                    // Loads the prefab named by Name from Resources and spawns it at the offset.
                    // It is not parented to this object.
                    iSelfClone.transform.position = this.gameObject.transform.position;
                    GameObject lre_obj = (GameObject)Instantiate(Resources.Load(aTarget.Name),
                        iSelfClone.transform.TransformPoint(aTarget.StepData),
                        Quaternion.identity);
                    if (iEffectNeedTurn != 0f)
                    {
                        lre_obj.transform.Rotate(new Vector3(0,iEffectNeedTurn, 0));
                    }
                    break;
                }
            case StepType.EFFECTFOLLOW:
                {
                    iSelfClone.transform.position = this.gameObject.transform.position;
                    GameObject lre_obj = (GameObject)Instantiate(Resources.Load(aTarget.Name),
                        iSelfClone.transform.TransformPoint(aTarget.StepData),
                        Quaternion.identity);
                    if (iEffectNeedTurn != 0f)
                    {
                        lre_obj.transform.Rotate(new Vector3(0, iEffectNeedTurn, 0));
                    }
                    // Parenting makes the effect move with this object and be destroyed along with
                    // it.
                    lre_obj.transform.parent = this.gameObject.transform;
                    break;
                }
            case StepType.ANIMATION:
                {
                    // Blends into the named clip on the attached legacy Animation component.
                    this.animation.CrossFade(aTarget.Name);
                    StepCompleteCallback(aTarget);
                    break;
                }
            case StepType.PLAYANIMATION:
                {
                    // If the clip is already playing, it is not restarted and the step completes at
                    // once.
                    if (!this.animation.IsPlaying(aTarget.Name))
                    {
                        StartCoroutine(PlayAnimation(aTarget));
                    }
                    else
                    {
                        StepCompleteCallback(aTarget);
                    }
                    break;
                }
            case StepType.CAM_SHAKE:
                {
                    // The shake is skipped when the camera already carries an iTween component,
                    // which stops shakes from stacking. The step then completes at once so its
                    // group is not held up. The callback target is this object even though the
                    // tween runs on the camera.
                    if (iActionCam != null && iActionCam.gameObject.GetComponent<iTween>() == null)
                    {
                        iTween.ShakePosition(iActionCam.gameObject, iTween.Hash(
                            "amount", aTarget.StepData,
                            "time", aTarget.StepTime,
                            "easetype", aTarget.EaseType,
                            "onComplete", "StepCompleteCallback",
                            "onCompleteTarget", this.gameObject,
                            "onCompleteParams", aTarget
                            ));
                    }
                    else
                    {
                        StepCompleteCallback(aTarget);
                    }
                    break;
                }
            case StepType.CAM_CLOSEUP:
                {
                     // Completes immediately, so it never delays its group.
                     StepCompleteCallback(aTarget);
                     break;
                }
            case StepType.WAIT:
                {
                    // With StepTime 0 the coroutine still yields once, so the step completes on a
                    // later frame.
                    StartCoroutine(Wait(aTarget));
                    break;
                }
        }
    }

    /// <summary>
    /// Starts the clip, waits for its length in seconds, then flags the step done.
    /// </summary>
    private IEnumerator PlayAnimation(Step aTarget)
    {
        this.animation.Play(aTarget.Name);
        yield return new WaitForSeconds(this.animation[aTarget.Name].length);
        StepCompleteCallback(aTarget);
    }

    private IEnumerator Wait(Step aTarget)
    {
        yield return new WaitForSeconds(aTarget.StepTime);
        StepCompleteCallback(aTarget);
    }

    /// <summary>
    /// Public so iTween can call it by name through its onComplete message. It only flags the step;
    /// Update moves to the next group on its next check.
    /// </summary>
    public void StepCompleteCallback(Step aStep)
    {
        aStep.Complete();
    }

    /// <summary>
    /// Action data json
    /// </summary>
    private class StringArray : AbsJsonObject
    {
        public String[] data;

        public virtual void ReadJson(JsonData aData)
        {
            if (!IsObject(aData)) return;

            data = ReadArray<string[]>("data", aData);
        }
    }

    //Action Type (0:Appear、1:Attack、2:Magic、3:Conjure、4:Injured)
    private class ActionData : AbsJsonObject
    {
        /// <summary>
        /// Index matches the ActionType value. Entries that are not JSON objects stay null, so
        /// every type passed to SetAction needs an object at its index.
        /// </summary>
        public StringArray[] data;

        public string[] GetData(ActionType aType)
        {
            return data[(int)aType].data;
        }

        public virtual void ReadJson(JsonData aData)
        {
            if (!IsObject(aData)) return;
            // An empty "data" array leaves the table null.
            if (aData["data"] != null && aData["data"].Count > 0)
            {
                data = new StringArray[aData["data"].Count];
                for (int i = 0; i < aData["data"].Count; i++)
                {
                    if (IsObject(aData["data"][i]))
                    {
                        data[i] = new StringArray();
                        data[i].ReadJson(aData["data"][i]);
                    }
                }
            }
        }
    }
}
