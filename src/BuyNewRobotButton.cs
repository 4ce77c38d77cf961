/*
 * Handles a press on the buy-robot button by spending accumulated energy on the robot for the
 * dragon type currently selected in DragonSpawner. BuyNewRobot checks the cost, deducts the
 * energy, saves the unlock flag and sends the achievement. OnPress then plays a buy sound on
 * success, or on failure a warning, an error sound and a prompt to buy energy.
 */
using UnityEngine;


public class BuyNewRobotButton : MonoBehaviour
{
    public AudioPlayerController audioPlayerController;
    public WarningAnimationWithLabel warningAnimation;

    /// <summary>
    /// Acts only on press-down, so releasing the button does nothing.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            if(!BuyNewRobot())
            {
                warningAnimation.PlayWarningAnimation();
                audioPlayerController.PlaySounds("error", 0f);    
                
                GameController.Instance.PromptBuyEnergyMicrotransaction();
            }
            else
            {
                audioPlayerController.PlaySounds("buy", 0f);
            }
        }
    }


    /// <summary>
    /// Equal amounts are enough, because the cost only has to be at most the energy. With a cost of
    /// 500, 620 energy leaves 120. With 499 energy it returns false and skips the deduction, but
    /// MenuController.BuyNewRobot still runs in both cases.
    /// </summary>
    bool BuyNewRobot()
    {
        bool returnValue = false;
        // 1. ellenőrzi, hogy van elég energiája a dragonnak

        int dragonType = DragonSpawner.Instance.DragonType;

        // The flag saved as "robot" plus the type index is the key MainMenuController reads to
        // show the unlocked arrow sprite for that dragon.
        if(ConfigValues.Instance.RobotCosts[dragonType] <= GameController.Instance.GetAccumulatedEnergy())
        {
            // 2. levonja az energiát a dragontól
            GameController.Instance.ChangeAccumulatedEnergy(-ConfigValues.Instance.RobotCosts[dragonType]);


            // 3. setteli a kivásárlást
            GameSettings.Save("robot" + dragonType, true);

            UnlockBuyNewRobotAchievement(dragonType);
            // síteli a menüt
            MenuController.Instance.SetupScores();
            returnValue = true;
        }

        MenuController.Instance.BuyNewRobot();


        // 4. mehet a játék
        return returnValue;
    }

    /// <summary>
    /// Only dragon types 1 and 2 map to an achievement; any other type leaves the id null and
    /// nothing is sent. The callback only logs the outcome.
    /// </summary>
    private void UnlockBuyNewRobotAchievement(int dragonType)
    {
        string achievementId = null;
        if (dragonType == 1)
        {
            achievementId = Plugins.Achievements.BlueRobot.ToString();
        }
        if (dragonType == 2)
        {
            achievementId = Plugins.Achievements.RedRobot.ToString();
        }

        if (achievementId != null)
        {
            PluginManager.Instance.GamePlatform.UnlockAchievent(achievementId, (result) =>
            {
                if (result.success)
                {
                    DebugIf.Log("Robot unlockolás achievement küldése sikeres.");
                }
                else
                {
                    DebugIf.Log("Robot unlockolás achievement küldése sikertelen.");
                }

            });
        }
    }
}
