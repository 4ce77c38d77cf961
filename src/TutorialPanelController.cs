/*
 * Shows tutorial text and a hand pointer. The panel is hidden on Awake, and the first Write shows
 * it again and displays its text in lower case. Clear empties the label without hiding the panel,
 * and the hand is shown and hidden separately.
 */
using UnityEngine;
using System;

public class TutorialPanelController : MonoBehaviour
{
   public UIWidget tutorialWidget;
   public UILabel tutorialLabel;
   public UIWidget hand;
   private static TutorialPanelController instance;
   
   public static TutorialPanelController Instance
   {
      get
      {
         if(instance == null)
         {
            instance = FindObjectOfType<TutorialPanelController>();
         }
         return instance;
      }
   }


   void Awake()
   {
      if(instance == null)
      {
         instance = this;
      }
      HideTutorialPanel();
   }
   
   public void ShowTutorialPanel()
   {
      tutorialWidget.gameObject.SetActive(true);
   }
   
   public void HideTutorialPanel() 
   {
      tutorialWidget.gameObject.SetActive(false);
   }

   public void Write(string str)
   {
      if(tutorialWidget.gameObject.activeSelf == false)
         { ShowTutorialPanel(); }
		// str must not be null, because ToLower is called on it.
		tutorialLabel.text = str.ToLower();
   }

   public void Clear() 
   {
      tutorialLabel.text = string.Empty;
   }

   public void ShowHand()
   {
      hand.gameObject.SetActive(true);
   }

   public void HideHand()
   {
      hand.gameObject.SetActive(false);
   }

}
