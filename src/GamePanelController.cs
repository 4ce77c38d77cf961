/*
 * Drives the in-game HUD, which is visible only while GameController is in the Playing state. On
 * entering Playing and on every energy change, it refreshes the energy bar, label, glow and
 * full-shield icon from GameVariables and ConfigValues. The instance is found lazily in the scene.
 */
using UnityEngine;
using System;

public class GamePanelController : MonoBehaviour
{
    public UIWidget widget;
    public UIWidget EnergyBarWidget;
    public UISlider energySlider;
    public UILabel energyLabel;
    public UILabel fpsLabel;
    public UISprite shieldFullIcon;

    public UITweener energyGlowTween;

    private static GamePanelController instance;

    public static GamePanelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamePanelController>();
            }
            return instance;
        }
    }

    void Awake()
    {
        widget.gameObject.SetActive(false);
    }

    public void Start()
    {
        GameController.Instance.gameStateChangedHandler += GameStateChangedHandler;
        GameController.Instance.energyChangedHandler += OnEnergyChanged;
    }


    public void ShowEnergySlider()
    {
        EnergyBarWidget.gameObject.SetActive(true);
    }

    public void HideEnergySlider()
    {
        EnergyBarWidget.gameObject.SetActive(false);
    }

    private void GameStateChangedHandler(GameController.GameState oldState, GameController.GameState newState)
    {
        if (newState == GameController.GameState.Playing)
        {
            widget.gameObject.SetActive(true);
            UpdateSlider();
        }
        else
        {
            widget.gameObject.SetActive(false);
        }
    }

    void OnEnergyChanged()
    {
        UpdateSlider();
    }

    void UpdateSlider()
    {
        if(GameVariables.Instance.currentEnergy > 1)
        {
            energyGlowTween.ResetToBeginning();
            energyGlowTween.PlayForward();
        }

        // The label shows the total energy eaten, not the current energy that the slider shows.
        int energy = GameVariables.Instance.totalEnergyEaten;
        energyLabel.text = Convert.ToString(energy);

        // InverseLerp maps current energy onto 0..1 and clamps it: with a maximum of 100, 25
        // energy gives 0.25 and 130 gives 1.
        energySlider.value = Mathf.InverseLerp(0f, ConfigValues.Instance.maximumEnergy, GameVariables.Instance.currentEnergy);
        
        // The shield icon appears only at or above the maximum, and it is switched by alpha rather
        // than by deactivating it.
        if(GameVariables.Instance.currentEnergy >= ConfigValues.Instance.maximumEnergy)
        {
            this.shieldFullIcon.alpha = 1f;
        }
        else
        {
            this.shieldFullIcon.alpha = 0f;
        }
    }
}
