/// <summary>
/// Gives LevelManager the per-update chance of spawning an hourglass.
/// </summary>
public class HourglassSpawn : ISpawnProbability {
   
   LevelManager _levelManager;
   
   public HourglassSpawn (LevelManager levelManager) {
      
      _levelManager = levelManager;
      
   }
   
   #region ISpawnProbability implementation
   public float CalculateSpawnProbability () {
      
      if(GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.Hourglass) >= MaxObjectsInLevel) {
         
         return 0;
         
      }
      
      // Each point of the MoreHourglassProbability item adds 0.0005, so two points give 0.0015.
      return 0.0005f + 0.0005f * GameManager.ItemsManager.Items[ItemType.MoreHourglassProbability].Points;
      
   }
   #endregion
   
   int MaxObjectsInLevel {
      get {
         
         // At most one hourglass may be live, and none while TimeWarp's factor is anything other
         // than 1.
         return GameManager.TimeWarp.Factor == 1 ? 1 : 0;
         
      }
   }
}
