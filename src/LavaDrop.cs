/*
 * Two-state lava hazard. Its killer object is active in the On state and inactive in the Off
 * state, and Off counts as a clear center lane. SetState derives the current state from the
 * pattern value and the click count. A tap flips the state one frame later and then notifies state
 * listeners. Opening with a dead robot forces Off, and the looping sound is allowed only while the
 * state is On.
 */
using UnityEngine;
using System.Collections;

public class LavaDrop : DefaultObstacle
{
    public GameObject killer;
    protected LavaObstacleState state;

    public LavaDrop()
    {
        
    }

    public override bool IsCenterLaneClear()
    {
        if (state == LavaObstacleState.Off)
            return true;
        return false;
    }

    protected override void Awake()
    {
        base.Awake();
        // The integer Random.Range excludes its upper bound, so the suffix runs from 0 to 99.
        gameObject.name = "Lava drop " + UnityEngine.Random.Range(0,100);
    }

    protected override void OnState()
    {
        base.OnState();
        killer.SetActive(false);
    }

    protected override void OffState()
    {
        base.OffState();
        killer.SetActive(true);
    }

    public override void DestroyModul()
    {
        StopLoopSound();
        base.DestroyModul();
    }

    public override void SetState(int stateInPattern)
    {
        CheckEnumValue(stateInPattern, typeof (LavaObstacleState));
        base.SetState(stateInPattern);

        // For example, pattern value 0 (On) with 3 clicks becomes 1 (Off). GoToActualState then
        // applies that state to the killer.
        state = (LavaObstacleState)CalculateStateForClicks(TouchController.Instance.NumberOfClicksSinceStart, stateInPattern);
        GoToActualState((int)state);
    }

    protected override void StartLoopSound()
    {
        if (state == LavaObstacleState.On)
            base.StartLoopSound();
    }

    public override void OpenObstacle()
    {
        // Once OpenObstacleWithDeadRobi has run, taps are ignored until OnDisable clears
        // isOpenBySaving.
        if (!isOpenBySaving)
        {
            StartCoroutine(OpenObstacleDelay());
            base.OpenObstacle();
        }
    }

    //a Game.Update()-be beépített StateManager private class-nak nem kell mást tudni, mint azt, h ha van 
    //egy OpenObstacle(), akkor onnantól getState se lehet hívni rajta, szóval delay-t adok rá egyet. 
    IEnumerator OpenObstacleDelay()
    {
        yield return null;

        // The state is assigned before the sound timer armed by OffState fires, so StartLoopSound
        // checks the new value.
        state = (LavaObstacleState)SwapState((int)state);
        NotifyObstacleStateChagneListeners();    //StateManager miatt      
    }

    public override void OpenObstacleWithDeadRobi()
    {
        base.OpenObstacleWithDeadRobi();

        // Off deactivates the killer and makes IsCenterLaneClear true.
        state = LavaObstacleState.Off;
        GoToActualState((int)state);
    }
}
