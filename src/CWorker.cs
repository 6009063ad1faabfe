/*
 * Drives a worker unit built on CPeople through an Animator on its child image, using hashed
 * triggers, as it moves between home, random waypoints and a CUniversalObject target. A job goes
 * this way: addTarget sends the worker running, Arrived calls target.startWorking, StopWorking
 * moves the stage income into bag, and arriving home pays bag into CLevelController. Enemies reach
 * the worker through ScareMe, takeCaptiveMe and confuseMe. Each of them drops the target through
 * CUnitController, and startScaryTimer with stopScaryTimer brings the worker back to normal; the
 * first two refuse when tryToScare reports immunity. Two endless coroutines started in Start,
 * updateRelax and updateInvisible, alternate standing and sitting and send an idle visible worker
 * home to hide, acting only while isFreeState holds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
public class CWorker : CPeople 
{    
    /// <summary>
    /// Trigger hashes shared by all workers; the animator on the image child needs parameters with
    /// these names.
    /// </summary>
    static public readonly int trigerGoToWork       = Animator.StringToHash("GoToWork");
	static public readonly int trigerResetTask      = Animator.StringToHash("ResetTask");
	static public readonly int trigerFinishWork     = Animator.StringToHash("FinishWork");
    static public readonly int trigerFinishWorkWithBag     = Animator.StringToHash("FinishWorkWithBag");
    static public readonly int trigerEnemyHit       = Animator.StringToHash("EnemyHit");
	static public readonly int trigerEnemyMagick    = Animator.StringToHash("EnemyMagick");
    static public readonly int trigerArived         = Animator.StringToHash("Arived");
    static public readonly int trigerArivedHome     = Animator.StringToHash("ArivedHome");  
    static public readonly int trigerKill           = Animator.StringToHash("Kill");    
    static public readonly int trigerEnemyFree      = Animator.StringToHash("EnemyFree");   
    static public readonly int trigerWin            = Animator.StringToHash("Win");    
    static public readonly int trigerFight          = Animator.StringToHash("Fight");    
    static public readonly int trigerGoToFight      = Animator.StringToHash("GoToFight");    
    static public readonly int trigerStopFight      = Animator.StringToHash("StopFight");    
    //--- Установка состояний ---//		
	static public readonly int stateGoBack          = Animator.StringToHash("GoBack");
	static public readonly int stateInHome          = Animator.StringToHash("InHome");
	/// <summary>
	/// PauseWait and ResetWorkingLayer are set as triggers. The name PauseWait is also tested as a
	/// state name in tryToScare and problemIsSolved.
	/// </summary>
	static public readonly int PauseWait            = Animator.StringToHash("PauseWait");
	static public readonly int ResetWorkingLayer    = Animator.StringToHash("ResetWorkingLayer");
        
	/// <summary>
	/// When true, an idle worker wanders to random waypoints at walk speed instead of standing
	/// still, and setSpeed does not apply the run speed at once.
	/// </summary>
	public bool walking_wait_state  = true;
    /// <summary>
    /// When true, the worker is hidden while waiting at home; Arrived sets visibility to the
    /// opposite of this flag.
    /// </summary>
    public bool invisible_wait_state = true;
    /// <summary>
    /// Busy speed including the CInGameBonus bonus; set in Start and in setSpeed and applied
    /// through resetSpeed.
    /// </summary>
    private float run_speed;
    [SerializeField]
    private float walk_speed;
    public float bonus_speed_percent;
    public float idle_after_work_time;
    public float relax_sit_timer = 8f;
    /// <summary>
    /// Range in seconds for the random wait before sitting. A y of 0 or less makes updateRelax exit
    /// at once, so the worker never sits.
    /// </summary>
    public Vector2 relax_timer_range = Vector2.zero;
    /// <summary>
    /// Seconds of visible time, counted only while not already sent home, before updateInvisible
    /// tries to send a free worker home.
    /// </summary>
    public float invisible_timer = 5f;
    /// <summary>
    /// True once the worker has been sent home to hide. It stops the invisible timer, makes Arrived
    /// hide the worker at home, and is cleared by addTarget or after the worker becomes visible
    /// again.
    /// </summary>
    private bool home_target_setted = false;
    protected float current_relax_timer = 0f;
    protected bool sit_down_enabled = false;
    public E_PEOPLE_TYPE unit_type;
    private CUniversalObject target;
    private CUniversalObject last_target;
	/// <summary>
	/// Income carried home, where null means empty. addTarget, removeTarget, StopWorking,
	/// stopScaryTimer and problemIsSolved all branch on it.
	/// </summary>
	private ResourceList bag;
    private UnityEngine.UI.Slider timing_slider;
    /// <summary>
    /// workTime and startWorkTime are set by SetWorkAnimation and give the slider fraction in
    /// Update.
    /// </summary>
    private float workTime;
    private float startWorkTime;
    public bool isInactive = false;
    private Renderer starRenderer;
    protected Animator StateMashine;
    /// <summary>
    /// Starts true and is not assigned anywhere in this class, so GetResoursesFromTarget keeps
    /// income in bag instead of paying it at once.
    /// </summary>
    public readonly bool is_bag = true;
    private Collider radar_zone;
    private SoundActivator sound_activator;
    private Coroutine scary_coroutine;
    /// <summary>
    /// While true, the GoToWork and Arived triggers are reset before ArivedHome is set, so a
    /// trigger still queued cannot pull the animator back toward work.
    /// </summary>
    private bool shit_test = true;

	/// <summary>
	/// Free only when not inactive, without a target or a bag to bring home, not scared, and the
	/// base layer is in GoBack or InHome; the relax and hide-indoors timers both wait on this.
	/// </summary>
	public bool isFreeState() 
	{
		AnimatorStateInfo current_state = StateMashine.GetCurrentAnimatorStateInfo(0);
		//	Если даже не стоит режим отсутствия, проверяем далее
		return !isInactive && target == null && bag == null && !isScary && (current_state.shortNameHash == stateGoBack || current_state.shortNameHash == stateInHome);
	}
    /// <summary>
    /// Set by ScareMe, takeCaptiveMe and confuseMe and cleared only in stopScaryTimer. While set,
    /// isFreeState is false and tryToScare refuses further scares.
    /// </summary>
    protected bool isScary = false;
    public bool soft_contusion = false;
    public bool isWorkerScary() 
    {
        return isScary;
    }
    public AnimatorStateInfo getCurrentStateInfo() {
        return StateMashine.GetCurrentAnimatorStateInfo(0);
    }
    public void setStateTrigger(int t) {
		StateMashine.SetTrigger(t);		
	}
    
    public void enableAnimator(bool b) 
    {
        StateMashine.enabled = b;
    }

    /// <summary>
    /// The setter looks up the star child again each time, so it works even when Start found no
    /// star. The getter reports false when no renderer is cached.
    /// </summary>
    public bool starActive 
    {
        set 
        {
            starRenderer = CommonIncludes.getChildGameObject(gameObject, "star").GetComponent<Renderer>();
            starRenderer.enabled = value;
        }
        get 
        {
            return starRenderer ? starRenderer.enabled : false;
        }
    }


    /// <summary>
    /// The new run speed is applied at once only when the worker is not wandering free; otherwise
    /// it waits for the next resetSpeed(run_speed).
    /// </summary>
    public void setSpeed(float _new_speed) {
        // Only run_speed keeps the bonus. When the unit is busy, it runs at run_speed.
        run_speed = _new_speed + CInGameBonus.getBonusSpeed(unit_type, _new_speed);
        if (!walking_wait_state || !isFreeState())
        {
            resetSpeed(run_speed);
        }
    }
    public void goRun(bool b) {
        if (b)
        {
            resetSpeed(run_speed);
        } else {
            resetSpeed(walk_speed);
        }
    }
    
    private float debug_elapsed_time = 0f;

    /// <summary>
    /// StateMashine is assigned before base.Start() and before every later step that sets triggers
    /// or plays states.
    /// </summary>
    protected void Start() {
        StateMashine                    = CommonIncludes.getChildGameObject(gameObject, "image").GetComponent<Animator>();
        base.Start();
        if (CommonIncludes.getChildGameObject(gameObject, "timing"))
        {
            timing_slider = CommonIncludes.getChildGameObject(gameObject, "timing").GetComponent<UnityEngine.UI.Slider>();
            timing_slider.gameObject.SetActive(false);
        }
        if (invisible_wait_state)
        {
            setVisible(false);
        }

        if (CommonIncludes.getChildGameObject(gameObject, "star"))
        {
            starRenderer = CommonIncludes.getChildGameObject(gameObject, "star").GetComponent<Renderer>();
        }

        // Faces the worker toward a point one unit below it; the same call comes back wherever the
        // worker stops idle.
        nextDirection(transform.position - new Vector3(0, 1f));

        // Each bonus is computed from the base value and added once here. walk_speed adds to
        // itself, so this line depends on Start running only once.
        run_speed = speed + CInGameBonus.getBonusSpeed(unit_type, speed);
        walk_speed = walk_speed + CInGameBonus.getBonusSpeed(unit_type, walk_speed);

        // Wandering workers begin walking to a random free waypoint. Inactive workers, or workers
        // that do not wander, hold their position in idle1.
        if (walking_wait_state && !isInactive)
        {
            resetSpeed(walk_speed);
            moveTo(CWaypoins.Instance.getRandomFreePoint());
            StateMashine.SetTrigger(ResetWorkingLayer);
        }
        else
        {
            setCurrentPosition(transform.position, 0);
            SetWorkAnimation("idle1", 0);
        }

        // Its bounds are what isFreeRelaxZone searches for nearby workers.
        radar_zone = CommonIncludes.getChildGameObject(gameObject, "radar_zone").GetComponent<Collider>();
        StartCoroutine(updateRelax());
        StartCoroutine(updateInvisible());
    }

    public void playSound(AudioClip clip)
    {
        if (!sound_activator)
        {
            sound_activator = GetComponentInChildren<SoundActivator>();
        }
        sound_activator.enableSound(clip);
    }

    /// <summary>
    /// Alternates two phases. First it waits a random time from relax_timer_range; then, if the
    /// worker is free, visible and alone, it pauses and plays idle on layer 1 (sitting). After
    /// relax_sit_timer it resumes walking. With the range (3, 6), for example, a worker might sit
    /// after 4.2 s and stand after 8 s more. When the checks fail, the sitting flag is cleared and
    /// the check is retried after 1 s.
    /// </summary>
    private System.Collections.IEnumerator updateRelax()
    {
        if (relax_timer_range.y <= 0)
        {
            yield break;
        }
        while (true)
        {
            float _timer = sit_down_enabled ? relax_sit_timer : UnityEngine.Random.Range(relax_timer_range.x, relax_timer_range.y);
            // Counts frame time. resetRelaxTimer can zero current_relax_timer from outside, which
            // restarts this wait.
            while(current_relax_timer < _timer)
            {
                current_relax_timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            current_relax_timer = 0;
            if (isFreeState() && isVisible() && isFreeRelaxZone())
            {
                if (sit_down_enabled)
                {
                    StateMashine.SetTrigger(ResetWorkingLayer);
                    pauseMove(false);
                }
                else
                {
                    pauseMove(true);
                    StateMashine.Play("idle", 1);                    
                    nextDirection(transform.position - new Vector3(0, 1f));
                }
                sit_down_enabled = !sit_down_enabled;
            }
            else
            {
                sit_down_enabled = false;
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Called on job changes, scares and arrivals, so updateRelax starts its wait again and the
    /// next stop is a sit rather than a stand.
    /// </summary>
    private void resetRelaxTimer()
    {
        current_relax_timer = 0;
        sit_down_enabled = false;
    }

    /// <summary>
    /// Other workers inside the radar bounds count only if they are visible and standing still.
    /// With no radar zone, any spot counts as free.
    /// </summary>
    private bool isFreeRelaxZone()
    {
        if (radar_zone == null)
        {
            return true;
        }
        List<CWorker> workers = CUnitController.Instance.getWorkersInZone(radar_zone.bounds);
        workers.RemoveAll(delegate (CWorker w) {
            return (w == this) || !w.isVisible() || w.isMoving;
        });
        return workers.Count == 0;
    }
    
    /// <summary>
    /// After invisible_timer seconds, it waits until the worker is not sitting. If the worker is
    /// visible and free, it sends it home once; if not, it waits until the worker is visible and
    /// clears home_target_setted so a later cycle can send it again.
    /// </summary>
    private System.Collections.IEnumerator updateInvisible()
    {
        while (true)
        {
            float current_visible_timer = 0;
            while (current_visible_timer < invisible_timer)
            {
                if (!home_target_setted)
                {
                    current_visible_timer += Time.deltaTime;
                }
                yield return new WaitForEndOfFrame();
            }
            // A sitting worker is not sent home halfway through its sit.
            yield return new WaitWhile(() => sit_down_enabled);
            if (isVisible() && isFreeState())
            {
                if (!home_target_setted)
                {
                    pauseMove(false);
                    goHome();
                    home_target_setted = true;
                    resetRelaxTimer();
                }
            } else
            {
                yield return new WaitWhile(() => !isVisible());
                home_target_setted = false;
            }
        }
    }

    /// <summary>
    /// The slider shows elapsed work as a fraction: with workTime 4 and 1 s passed, it reads 0.25.
    /// </summary>
    protected void Update()
    {
        if (timing_slider && timing_slider.IsActive())
        {
            timing_slider.value = (Time.time - startWorkTime) / workTime;
        }

        if (unit_type == E_PEOPLE_TYPE.E_WORKER)
        {
            // A hidden plain worker whose animator is still in RunTo or PanickGoHome, with no
            // target and no scare, is forced into ArivedHome so the animation matches the hidden
            // state.
            if (!isVisible())
            {
                if (getCurrentStateInfo().IsName("RunTo") || getCurrentStateInfo().IsName("PanickGoHome"))
                {
                    if (!isScary && target == null)
                    {
                        StateMashine.SetTrigger(trigerArivedHome);
                        print("shit happens");
                    }
                }
            }
            else if (getCurrentStateInfo().IsName("Work") && isMoving && gameObject.GetComponent<FightingWeapon>() == null)
            {
                // A visible worker that is moving while its animator is still in Work, and has no
                // FightingWeapon, gets ResetTask so it stops playing the work animation on the
                // move.
                StateMashine.SetTrigger(trigerResetTask);
            }
        } 
        
        base.Update();
    }

	/// <summary>
	/// Gives up the current job, stops in place facing down, and plays the Win trigger on a reset
	/// working layer.
	/// </summary>
	public void setDanceState() {
        CUnitController.Instance.removeWorkerTarget(target, this);
        pauseMove(true);
        nextDirection( transform.position  - new Vector3(0, 1f), false);
		StateMashine.SetTrigger(ResetWorkingLayer);
		StateMashine.SetTrigger(trigerWin);
	}

    /// <summary>
    /// GoToWork fires only when the bag is empty, so a loaded worker keeps its current animation.
    /// The worker runs, becomes visible and is no longer sent home to hide.
    /// </summary>
    public virtual void addTarget(CUniversalObject _target, Vector3 _offset) {
		if (bag == null) {
			StateMashine.SetTrigger(trigerGoToWork);
		}
		target = _target;
		moveTo(target.getPlacePos(), _offset);
        resetSpeed(run_speed);
        setVisible(true);
        home_target_setted = false;

        StateMashine.SetTrigger(ResetWorkingLayer);
        playSound(LevelSounds.Instance.go_to_work);
    }
    public CUniversalObject getTarget() {
      return target;    
    }
    public CUniversalObject getLastTarget() {
        return last_target;
    }

    /// <summary>
    /// Ignores null and any target that is not the current one. The worker walks home when empty
    /// and runs when carrying a bag.
    /// </summary>
    public void removeTarget(CUniversalObject _target) {
        if ((target != _target) || _target == null) 
			return;
        if (timing_slider)
            timing_slider.gameObject.SetActive(false);

		StateMashine.SetTrigger(trigerResetTask);
		target = null;
        goHome();
        resetSpeed(bag == null ? walk_speed : run_speed);
	}

	/// <summary>
	/// Acts only for the current target. It collects income, then runs home with FinishWorkWithBag
	/// when carrying or walks home with FinishWork otherwise, and records last_target before
	/// clearing target.
	/// </summary>
	public void StopWorking(CUniversalObject obj)
	{
		if (obj != target) return;

		if (timing_slider != null) timing_slider.gameObject.SetActive(false);

		// GetResoursesFromTarget is always called first, so new income replaces any bag already
		// carried.
		if (GetResoursesFromTarget() || bag != null)
		{
			resetSpeed(run_speed);
			StateMashine.SetTrigger(trigerFinishWorkWithBag);
		}
		else
		{
			resetSpeed(walk_speed);
			StateMashine.SetTrigger(trigerFinishWork);
            StateMashine.SetTrigger(ResetWorkingLayer);
        }
		goHome();
		last_target = target;
		target = null;
        resetRelaxTimer();
    }

    /// <summary>
    /// Returns false when tryToScare refuses. Otherwise the worker flees to waypoint to_pos, or a
    /// random one when to_pos is negative, for panic_time seconds, or a random 1–2 s when
    /// panic_time is negative.
    /// </summary>
    public virtual bool ScareMe(CEnemy _enemy = null, int to_pos = -1, float panic_time = -1)
    {
        if (tryToScare(_enemy))
        {
            return false;
        }
        isScary = true;
        
        StateMashine.SetTrigger(ResetWorkingLayer);
        CUnitController.Instance.removeWorkerTarget(target, this);
        moveBackPanic(to_pos, panic_time);
        resetRelaxTimer();
        return true;
    }

    /// <summary>
    /// Uses the same immunity check as ScareMe, but freezes the worker in PauseWait instead of
    /// fleeing. isScary stays set until liberateMe ends the scare.
    /// </summary>
    public virtual bool takeCaptiveMe(CEnemy _enemy = null)
    {
        if (tryToScare(_enemy))
        {
            return false;
        }
        isScary = true;
        CUnitController.Instance.removeWorkerTarget(target, this);
        StateMashine.SetTrigger(ResetWorkingLayer);
        StateMashine.SetTrigger(PauseWait);
        pauseMove(true);        
        return true;
    }

    /// <summary>
    /// Has no immunity check: the worker always freezes facing down with the contusion effect until
    /// liberateMe.
    /// </summary>
    public void confuseMe()
    {
        isScary = true;
        nextDirection(transform.position - new Vector3(0, 1f));
        CUnitController.Instance.removeWorkerTarget(target, this);
        StateMashine.SetTrigger(ResetWorkingLayer);
        StateMashine.SetTrigger(PauseWait);
        pauseMove(true);
        setEffectByName("contusion", true);
    }

    /// <summary>
    /// A panic_time of 0 or less starts startScaryTimer(0), which waits zero seconds because only
    /// negative values pick a random time, so the scare ends almost at once. A positive value makes
    /// the worker flee for that long.
    /// </summary>
    public void liberateMe(float panic_time = 0)
    {
        setEffectByName("contusion", false);
        setVisible(true);
        if (panic_time <= 0)
        {
            scary_coroutine = StartCoroutine(startScaryTimer(0));
        }
        else
        {
            moveBackPanic(0, panic_time);
        }
    }

    /// <summary>
    /// Returning true means the scare is refused. That happens when the worker is already scared or
    /// frozen, armed (the enemy is passed to FightingWeapon instead), untouchable, shielded, a hero
    /// or wife, or working at an object named bonfire.
    /// </summary>
    public bool tryToScare(CEnemy _enemy = null) {
		if (isScary || getCurrentStateInfo().IsName("PauseWait")) 
			return true;

        if (gameObject.GetComponent<FightingWeapon>())
        {
            gameObject.GetComponent<FightingWeapon>().contactWithEnemy(_enemy);
            return true;
        }

        if (gameObject.GetComponent<WorkerUntouch>() && gameObject.GetComponent<WorkerUntouch>().untouch_enabled)
            return true;

        if (gameObject.GetComponent<WorkerShield>() && gameObject.GetComponent<WorkerShield>().shield_enabled)
            return true;

        if ((unit_type == E_PEOPLE_TYPE.E_HERO)         || 
            (unit_type == E_PEOPLE_TYPE.E_WIFE)
           ) 
			return true;

        if (getCurrentStateInfo().IsName("Work") && target != null && target.Name == "bonfire")
            return true;
		return false;
	}

	/// <summary>
	/// Resumes the route to the current target, or walks home with the task reset when there is
	/// none.
	/// </summary>
	public virtual void FreeMe() {
        if(target)
        {
            moveTo(target.getPlacePos());
        } else
        {
            resetSpeed(walk_speed);
            StateMashine.SetTrigger(trigerResetTask);
            goHome();
        }

    }

	protected void moveBackPanic(int to_pos = -1, float panic_time = -1)
    {
        StateMashine.SetTrigger(trigerEnemyFree);
        setEffectByName("scary_particle", true);
        if (to_pos >= 0) moveTo(to_pos);
        else moveTo(CWaypoins.Instance.getRandomFreePoint());
        resetSpeed(run_speed);
        scary_coroutine = StartCoroutine(startScaryTimer(panic_time));
        playSound(LevelSounds.Instance.scary_worker);
    }

    private bool scary_timer_enabled = false;

    /// <summary>
    /// The flag lets only one timer run at a time; a call made while one is waiting exits at once
    /// and does not extend it.
    /// </summary>
    private System.Collections.IEnumerator startScaryTimer(float _time = -1)
    {
        if (scary_timer_enabled)
        {
            yield break;
        }
        scary_timer_enabled = true;
        float scary_time = UnityEngine.Random.Range(1f, 2f);
        yield return new WaitForSeconds(_time < 0 ? scary_time : _time);
        scary_timer_enabled = false;
        if (isScary)
        {
            stopScaryTimer();
        }
        scary_coroutine = null;
    }

	/// <summary>
	/// isScary is cleared before the road check, so a worker blocked on the road stays put but is
	/// no longer scared. Otherwise it runs home with its bag or goes back to wandering.
	/// </summary>
	private void stopScaryTimer()
    {
        isScary = false;
        if (hasProblemOnRoad())
        {
            return;
        }
        if (bag != null) {
			StateMashine.SetTrigger(trigerFinishWorkWithBag);
            goHome();
            resetSpeed(run_speed);
        } else {
            goToWalk();
        }
    }

    /// <summary>
    /// The star renderer, when cached, follows the worker's visibility.
    /// </summary>
    public override void setVisible(bool b) {
        base.setVisible(b);
        if (starRenderer) 
        {
            starRenderer.enabled = b;
        }
    }


    /// <summary>
    /// AddHidenResources gets the stage income before the null or empty check. Non-empty income
    /// goes through UseAllIncomeResourcesBonus and then into bag.
    /// </summary>
    private bool GetResoursesFromTarget()
    {
        if (!target) return false;
        ResourceList resource = target.config.getCurrentStage().Incom.Resources;

        CLevelController.Instance.AddHidenResources(resource);
        if (resource == null || resource.isEmpy()) return false;
        resource = CLevelController.Instance.UseAllIncomeResourcesBonus(resource);
        if (!is_bag)
        {
            CLevelController.Instance.AddResource(resource);
        } else
        {
            bag = resource;
        }
        return is_bag;
    }

    /// <summary>
    /// A positive time defers the layer-1 play and the timing reset through doAfterSeconds(0). A
    /// time of 0 plays at once and sets workTime to 0.
    /// </summary>
    public void SetWorkAnimation(string animationName, float animationTime = 0f)
    {
        if (animationTime > 0)
        {
            StartCoroutine(CommonIncludes.doAfterSeconds(0, () => {
                StateMashine.Play(animationName, 1);
                startWorkTime = Time.time;
                workTime = animationTime;
            }));
        } else
        {
            StateMashine.Play(animationName, 1);
            startWorkTime = Time.time;
            workTime = animationTime;
        }
    }
    
    /// <summary>
    /// Handles three cases. With a target, the worker starts working. At home and not scared, it
    /// pays the bag, faces down, sets ArivedHome and hides if it was sent home. Otherwise a
    /// wandering worker either ends its scare and hides, or picks a new random waypoint.
    /// </summary>
    protected override void Arrived() {
        if (target)
        {
            nextDirection(target.transform.position);
            target.startWorking(this);
            StateMashine.SetTrigger(trigerArived);            
            return;
        } 
        
		if (isInHome() && !isScary) {
            setVisible(!invisible_wait_state);
            if (bag != null) {
            	CLevelController.Instance.AddResource(bag);
			}
            bag = null;
            nextDirection(transform.position - new Vector3(0, 1f), false);
            if (!getCurrentStateInfo().IsName("InHome"))
            {
                if (shit_test)
                {
                    StateMashine.ResetTrigger(trigerGoToWork);
                    StateMashine.ResetTrigger(trigerArived);
                }
                StateMashine.SetTrigger(trigerArivedHome);
            }

            // A worker that was sent home disappears indoors with the door sound and stays paused.
            if (home_target_setted)
            {
                setVisible(false);
                playSound(LevelSounds.Instance.castle_door);
                pauseMove(true);
                return;
            }
        }
		if (walking_wait_state) {
            resetSpeed(walk_speed);
            // stopScaryTimer clears isScary and may start a new route, but the lines after it hide
            // and pause the worker anyway.
            if (isScary) {
                if (bag != null)
                {
                    CLevelController.Instance.AddResource(bag);
                    if (shit_test)
                    {
                        StateMashine.ResetTrigger(trigerGoToWork);
                        StateMashine.ResetTrigger(trigerArived);
                    }
                    StateMashine.SetTrigger(trigerArivedHome);
                    bag = null;
                }
                stopScaryTimer();
                home_target_setted = true;
				setVisible(false);
                pauseMove(true);
            } else moveTo(CWaypoins.Instance.getRandomFreePoint());
        }
        resetRelaxTimer();
    }

	/// <summary>
	/// Sets ArivedHome if the animator is not already in InHome, and only resets the working layer
	/// if it is; then the worker walks to a random waypoint.
	/// </summary>
	public void goToWalk() {
		if (!getCurrentStateInfo().IsName("InHome"))
		{
			if (shit_test)
			{
				StateMashine.ResetTrigger(trigerGoToWork);
				StateMashine.ResetTrigger(trigerArived);
			}
			StateMashine.SetTrigger(trigerArivedHome);
		} else
		{
			StateMashine.SetTrigger(ResetWorkingLayer);
		}
		resetSpeed(walk_speed);
		moveTo(CWaypoins.Instance.getRandomFreePoint());
	}

    /// <summary>
    /// Drops the target first. An armed worker that is not a hero stops fighting and counts the
    /// problem as solved. Otherwise, when the path home is dangerous and its next waypoint
    /// (path[1]) is the problem's place, heroes and wives teleport to waypoint 1 with blast effects
    /// at z -10, and others freeze in PauseWait at a RoadBlockerPositions spot. In any other case
    /// the worker simply goes home.
    /// </summary>
    protected override void problemOnRoad(CUniversalObject problem)
    {
        CUnitController.Instance.removeWorkerTarget(target, false);
        if (gameObject.GetComponent<FightingWeapon>())
        {
            gameObject.GetComponent<FightingWeapon>().stopFight("StopFight");
            base.problemIsSolved();
            if (unit_type != E_PEOPLE_TYPE.E_HERO)
            {
                return;
            }
        }
        List<int> path = CWaypoins.Instance.getPath(lastRoadPoint, home_point);
        if (CWaypoins.Instance.isRoadDangerIndex(path) >= 0 && path[1] == problem.place_pos)
        {
            if (unit_type == E_PEOPLE_TYPE.E_HERO || unit_type == E_PEOPLE_TYPE.E_WIFE)
            {
                Vector3 home_pos = CWaypoins.Instance.getPoint(1).position;
                Vector3 from_pos = transform.position;
                from_pos.z = -10;
                Vector3 to_pos = home_pos;
                to_pos.z = -10;
                CUnitController.Instance.from_teleport.transform.position = from_pos;
                CUnitController.Instance.to_teleport.transform.position = to_pos;
                CUnitController.Instance.from_teleport.GetComponent<Animator>().Play("blast");
                CUnitController.Instance.to_teleport.GetComponent<Animator>().Play("blast");

                setCurrentPosition(home_pos);
                base.problemIsSolved();
                resetRoad();
                goHome();
            } else {
                StateMashine.SetTrigger(PauseWait);
                if (problem.GetComponent<RoadBlockerPositions>())
                {
                    setCurrentPosition(problem.GetComponent<RoadBlockerPositions>().getNextPosition());
                }
                StartCoroutine(CommonIncludes.doAfterSeconds(0.1f, () => {
                    SetWorkAnimation("idle1", 0);
                }));
                nextDirection(transform.position - new Vector3(0, 1f));
                base.problemOnRoad(problem);
            }
       
        } else
        {
            base.problemIsSolved();
            goHome();
        }
    }

    /// <summary>
    /// A worker frozen in PauseWait leaves that state with ArivedHome when empty, or
    /// FinishWorkWithBag when carrying a bag.
    /// </summary>
    protected override void problemIsSolved()
    {
        if (getCurrentStateInfo().IsName("PauseWait"))
        {
            if (bag == null)
            {
                if (shit_test)
                {
                    StateMashine.ResetTrigger(trigerGoToWork);
                    StateMashine.ResetTrigger(trigerArived);
                }
                StateMashine.SetTrigger(trigerArivedHome);
            } else
            {
                StateMashine.SetTrigger(trigerFinishWorkWithBag);
            }
            
        }
        base.problemIsSolved();
    }

    public bool bagContainsKey(Sprite key) 
	{
		if (bag != null)
			return bag.ContainsKey(key);
        return false;
	}

    public void resetBag() {
        bag = null;
    }

	/// <summary>
	/// TryGetValue leaves count at 0 when the key is missing.
	/// </summary>
	public int getBagProductCount(Sprite key) 
	{
		int count = 0;
		bag.TryGetValue(key, out count);
		return count;
	}

	/// <summary>
	/// The add sound plays through a zero delay. The worker is registered with CUnitController only
	/// after timer seconds, and its relax wait restarts then.
	/// </summary>
	public void addWorkerAfterTimer(float timer) {
        StartCoroutine(CommonIncludes.doAfterSeconds(0, () => {
            playSound(unit_type == E_PEOPLE_TYPE.E_MERCENARY ? LevelSounds.Instance.add_mercenary : LevelSounds.Instance.add_worker);
        }));
        StartCoroutine(CommonIncludes.doAfterSeconds(timer,
            () => {
                CUnitController.Instance.AddWorker(this);
                resetRelaxTimer();
            }));
    }
}
}
