/*
 * Gives LevelManager the per-update chance of spawning a bug while fewer live bugs exist than the
 * cap: certain during the Pufferfish tutorial step, 0.008 otherwise.
 */
using System;
public class BugSpawn : ISpawnProbability {

   LevelManager _levelManager;
   
   public BugSpawn (LevelManager levelManager) {
      
      _levelManager = levelManager;

   }

   #region ISpawnProbability implementation
   public float CalculateSpawnProbability ()
   {

      if(GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.Bug) >= MaxObjectsInLevel) {
      
         return 0;

      }

      // The cap check runs first, so spawning stops even in this step once Constants.MaxBugsNumber
      // bugs are live.
      if(GameManager.GameModeType == GameModeType.Tutorial && GameManager.Tutorial.State == Tutorial.TutorialState.Pufferfish) {

         return 1;
      }

      return 0.008f;

   }
   #endregion
   
   int MaxObjectsInLevel {
      get {

         if(GameManager.GameModeType == GameModeType.Tutorial && GameManager.Tutorial.State == Tutorial.TutorialState.Pufferfish) {
         
            return Constants.MaxBugsNumber;
            
         }
         // One bug until level 8, then one more every eight levels, up to Constants.MaxBugsNumber.
         return Math.Min(Constants.MaxBugsNumber,1 + _levelManager.CurrentLevel / 8);
         
      }
   }
}
