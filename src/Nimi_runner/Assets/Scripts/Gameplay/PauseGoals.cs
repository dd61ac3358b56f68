/*
 * Checks the current run's statistics against the active goals and fills the goal widgets of the
 * pause screen. Start runs processGoals first, which marks a goal passed when this run reaches its
 * target, or, for multi-run goals, when the stored total plus this run does. setupGoals then feeds
 * the same counters into the widgets. saveGoals is called separately and adds this run's counters
 * to the stored multi-run totals. Goal definitions are Hashtables read through the keys "run",
 * "action", "type" and "target".
 */
using UnityEngine;
using System.Collections;

public class PauseGoals : MonoBehaviour 
{
    /// <summary>
    /// Run counters, hidden from the Inspector; Start checks whatever values they hold when it
    /// runs, and saveGoals reads them again later.
    /// </summary>
    [HideInInspector]
    public int distancePassed;
    [HideInInspector]
    public int cherries;
    [HideInInspector]
    public int redCherries;
    [HideInInspector]
    public int greenCherries;
    [HideInInspector]
    public int magnets;
    [HideInInspector]
    public int usedMelons;
    [HideInInspector]
    public int usedFlashes;
    /// <summary>
    /// Longest distance covered without picking up cherries, used only by single-run
    /// "meters_no_cherries" goals.
    /// </summary>
    [HideInInspector]
    public int maxDistanceNoCherries;
    [HideInInspector]
    public int maxCombos;
    /// <summary>
    /// Widgets matched to goal slots by index: widget i shows GoalsData.CURRENT_GOAL_IDS[i], so
    /// that array needs at least as many entries as this one.
    /// </summary>
    public Goal[] currentGoalsScr;

	void Start () 
	{
        // processGoals runs first so that any goal passed by this run is already recorded when the
        // widgets are filled.
        processGoals();
        setupGoals();
	}

    void setupGoals()
    {
        for (int i = 0; i < currentGoalsScr.Length;i++)
        {
            Goal goal = currentGoalsScr[i];
            // A null id marks an empty slot, so its widget is disabled instead of filled.
            if(GoalsData.CURRENT_GOAL_IDS[i] != null) {
                goal.id = GoalsData.CURRENT_GOAL_IDS[i];
                // All counters are passed positionally, in the order of updateData's parameters.
                goal.updateData(false, distancePassed, cherries, redCherries,
                                        greenCherries, magnets, usedMelons,
                                        usedFlashes, maxDistanceNoCherries,
                                        maxCombos
                                        );
            } else {
                goal.enable(false);
            }
        }
    }

    void processGoals()
    {
        // The score is derived from distance and cherries and feeds the "score" and "beat" goals.
        int score = LevelUtils.score(distancePassed, cherries);
        for (int i = 0; i < GoalsData.CURRENT_GOAL_IDS.Length; i++)
        {
            // Empty slots and goals already recorded as passed are skipped. Each goal is therefore
            // completed, and LevelUtils.passedLevel called for it, at most once per call.
            if (GoalsData.CURRENT_GOAL_IDS[i] != null
               && !Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i]))
            {
                // An id with no entry in GOALS_DATA yields null from the as-cast, and the next
                // line then throws. Every "target" must be a boxed int, or the (int) unboxing
                // casts below throw InvalidCastException.
                Hashtable goal = GoalsData.GOALS_DATA[GoalsData.CURRENT_GOAL_IDS[i]] as Hashtable;
                // Single-run goals compare only this run's counters. An action or type not listed
                // matches no case and does nothing.
                if((string)goal["run"] == "single") {
                        switch ((string)goal["action"]) {
                            #region run
                            case "run":
                                switch ((string)goal["type"]) {
                                #region distance
                                case "meters":
                                    // Comparisons use >=, so reaching the target exactly passes: a
                                    // target of 500 with distancePassed 500 completes the goal.
                                    if(distancePassed >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                #region noCherriesDistance
                                case "meters_no_cherries":
                                    // Uses the longest cherry-free stretch rather than the total
                                    // distance.
                                    if(maxDistanceNoCherries >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                }
                                break;
                            #endregion
                            #region collect
                            case "collect":
                                switch ((string)goal["type"]) {
                                #region redCherries
                                case "red_cherries":
                                    if(redCherries >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                #region greenCherries
                                case "green_cherries":
                                    if(greenCherries >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                #region magnets
                                case "magnets":
                                    if(magnets >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                }
                                break;
                            #endregion
                            #region use
                            case "use":
                                switch ((string)goal["type"]) {
                                #region melons
                                case "melons":
                                    if(usedMelons >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                #region flashes
                                case "flashes":
                                    if(usedFlashes >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                    }
                                    break;
                                #endregion
                                }
                                break;
                            #endregion
                            #region score
                            case "score":
                                if(score >= (int)goal["target"])
                                {
                                    Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                    LevelUtils.passedLevel();
                                }
                                break;
                            #endregion
                            #region beat
                            case "beat":
                                // Compared with Configuration.highestScore instead of a target. A
                                // tie also passes: a score of 1200 against a highest score of 1200
                                // completes the goal.
                                if(score >= Configuration.highestScore())
                                {
                                    Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                    LevelUtils.passedLevel();
                                }
                                break;
                            #endregion
                            #region combo
                            case "combo":
                                // Uses the best combo reached in this run.
                                if(maxCombos >= (int)goal["target"])
                                {
                                    Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                    LevelUtils.passedLevel();
                                }
                                break;
                            #endregion
                        }
                    } else if((string)goal["run"] == "multiple") {
                        // Multi-run goals add this run's counter to the stored total from
                        // Configuration. Nothing is stored here when the sum falls short;
                        // saveGoals does that.
                        switch ((string)goal["action"]) {
                            #region run
                            case "run":
                                // Example: stored 700, distancePassed 350, target 1000 gives 1050
                                // >= 1000, so the goal passes and the stored total is reset.
                                if(Configuration.distanceMultipleRuns() + distancePassed
                                   >= (int)goal["target"])
                                {
                                    Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                    LevelUtils.passedLevel();
                                    // The stored distance is a single value, not one per goal, so
                                    // after the reset the next multi-run distance goal counts from
                                    // zero.
                                    Configuration.distanceMultipleRuns(0);
                                }
                                break;
                            #endregion
                            #region collect
                            case "collect":
                                switch ((string)goal["type"]) {
                                #region cherries
                                // Multi-run collection also has a plain "cherries" type, using
                                // total cherries; the single-run branch has no such case.
                                case "cherries":
                                    if(Configuration.cherriesMultipleRuns() + cherries 
                                            >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                        Configuration.cherriesMultipleRuns(0);
                                    }
                                    break;
                                #endregion
                                #region greenCherries
                                case "green_cherries":
                                    if(Configuration.greenCherriesMultipleRuns() 
                                        + greenCherries 
                                        >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                        Configuration.greenCherriesMultipleRuns(0);
                                    }
                                    break;
                                #endregion
                                #region magnets
                                case "magnets":
                                    if(Configuration.magnetsMultipleRuns() + magnets 
                                            >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                        Configuration.magnetsMultipleRuns(0);
                                    }
                                    break;
                                #endregion
                                }
                                break;
                            #endregion
                            #region flashes
                            // Only the "flashes" type is handled for multi-run "use" goals; any
                            // other type does nothing.
                            case "use":
                                switch ((string)goal["type"]) {
                                case "flashes":
                                    if(Configuration.flashesMultipleRuns() + usedFlashes
                                            >= (int)goal["target"])
                                    {
                                        Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                        LevelUtils.passedLevel();
                                        Configuration.flashesMultipleRuns(0);
                                    }
                                    break;
                                }
                                break;
                            #endregion
                            #region score
                            case "score":
                                // Adds the score computed above to the stored score total, under
                                // the same rule and reset as the other multi-run goals.
                                if(Configuration.scoreMultipleRuns() + score 
                                        >= (int)goal["target"])
                                {
                                    Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i],
                                                                        true);
                                    LevelUtils.passedLevel();
                                    Configuration.scoreMultipleRuns(0);
                                }
                                break;
                            #endregion
                        }
                    }
            }
        }
    }

    /// <summary>
    /// Adds this run's counters to the stored totals for each current multi-run goal that has not
    /// yet been passed. Single-run goals keep nothing between runs.
    /// </summary>
    public void saveGoals()
    {
        int score = LevelUtils.score(distancePassed, cherries);
        for (int i = 0; i < GoalsData.CURRENT_GOAL_IDS.Length; i++)
        {
            // Goals that processGoals passed in Start were recorded as passed and their totals set
            // to zero, so this check keeps those totals from growing again.
            if(GoalsData.CURRENT_GOAL_IDS[i] != null
               && ! Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i]))
            {
                Hashtable goal = GoalsData.GOALS_DATA[GoalsData.CURRENT_GOAL_IDS[i]] as Hashtable;
                if((string)goal["run"] == "multiple") {
                        switch ((string)goal["action"]) {
                            #region run
                            case "run":
                                // Example: a stored 700 plus distancePassed 250 stores 950 for the
                                // next run's check.
                                Configuration.distanceMultipleRuns(Configuration.distanceMultipleRuns() 
                                                                    + distancePassed);
                                break;
                            #endregion
                            #region collect
                            case "collect":
                                switch ((string)goal["type"]) {
                                #region cherries
                                case "cherries":
                                    Configuration.cherriesMultipleRuns(Configuration.cherriesMultipleRuns() 
                                                                        + cherries);
                                    break;
                                #endregion
                                #region greenCherries
                                case "green_cherries":
                                    // The same accumulate rule applies to each collect type: the
                                    // stored value plus this run's count.
                                    Configuration.greenCherriesMultipleRuns(
                                                                Configuration.greenCherriesMultipleRuns() 
                                                                + greenCherries);
                                    break;
                                #endregion
                                #region magnets
                                case "magnets":
                                    Configuration.magnetsMultipleRuns(
                                                                Configuration.magnetsMultipleRuns() 
                                                                + magnets);
                                    break;
                                #endregion
                                }
                                break;
                            #endregion
                            #region flashes
                            case "use":
                                switch ((string)goal["type"]) {
                                case "flashes":
                                    // As in processGoals, only "flashes" is stored for multi-run
                                    // "use" goals.
                                    Configuration.flashesMultipleRuns(
                                                            Configuration.flashesMultipleRuns() 
                                                            + usedFlashes);
                                    break;
                                }
                                break;
                            #endregion
                            #region score
                            case "score":
                                // Score is recomputed from distance and cherries by
                                // LevelUtils.score, exactly as processGoals did.
                                Configuration.scoreMultipleRuns(Configuration.scoreMultipleRuns() 
                                                                        + score);
                                break;
                            #endregion
                        }
                }
            }
        }
    }

}
