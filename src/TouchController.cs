/*
 * Counts presses on this object and raises touchHandler on each press down. The count resets when
 * a run starts from the main menu and whenever CountClicks is set, and it only grows while
 * counting is on.
 */
using UnityEngine;
using System;

public class TouchController : MonoBehaviour
{
   uint numberOfClicksSinceStart = 0;
   private static TouchController instance;
   bool countClicks = true;
   
   /// <summary>
   /// Starts as an empty delegate; BeginTouch still checks for null because the public field can be
   /// set to null.
   /// </summary>
   public Action touchHandler = () => {};
   
   public uint NumberOfClicksSinceStart
   {
      get
      {
         return numberOfClicksSinceStart;
      }
   }
   
   public static TouchController Instance
   {
      get
      {
         if(instance == null)
         {
            instance = FindObjectOfType<TouchController>();
         }
         return instance;
      }
   }

   /// <summary>
   /// Write-only; setting it to either value also zeroes the count.
   /// </summary>
   public bool CountClicks
   {
      set
      {
         DebugIf.Log("TouchPanel mostantól nem számolja a klikkeket: " + !value);
         numberOfClicksSinceStart = 0;
         countClicks = value;
      }
   }

   void Awake()
   {
      GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
      if(instance == null)
      {
         instance = this;
      }
   }
   
   /// <summary>
   /// A start from the main menu (MainMenu to Playing) resets the count, so it measures taps since
   /// the run began.
   /// </summary>
   void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
   {
      if(oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing)
          { numberOfClicksSinceStart = 0; }
   }
   
   /// <summary>
   /// touchHandler fires on every press down, even when counting is off.
   /// </summary>
   void OnPress(bool isDown)
   {
      if(isDown)
      {
         if (countClicks) 
            numberOfClicksSinceStart++;
         
         BeginTouch();
      }
   }

   void BeginTouch()
   {
      if (touchHandler != null)
         touchHandler();
   }
}
