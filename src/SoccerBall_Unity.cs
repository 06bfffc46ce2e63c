/*
 * Pooled soccer-ball bonus. Activate picks a random horizontal direction, flips the sprite to
 * match and hands motion to a new SoccerBallMove_Unity. FixedUpdate moves the ball until the mover
 * finishes or the frog catches it, then returns it to the pool. Touching the frog awards the score
 * and plays the goal sound.
 */
using UnityEngine;
using System;

public class SoccerBall_Unity : MonoBehaviour,FrozenFramework.ReusableObject.IReusableObject<ReusableObjectType>,IEnemy, IMove {
   
   #region IEnemy implementation
   public EnemyStateType State { get; private set; }
   
   #endregion

   IMove _liveMove;
   PackedSprite _packedSprite;
   
   /// <summary>
   /// Set by OnTriggerEnter and read by IsMissionCompleted; cleared on each Activate so a reused
   /// ball starts uncaught.
   /// </summary>
   public bool _isCaught;
   
   void Start () {

   }
   
   void FixedUpdate () {
      
      if(IsActive) {
         Move();
         
         if(IsMissionCompleted) {
            
            Deactivate();
            
         }
         
      }
      
   }
   
   #region IReusableObject implementation
   public ReusableObjectType Type {
      get {
         return ReusableObjectType.SoccerBall;
      }
   }
   #endregion
   
   #region IMove implementation
   public void Move() {
      _liveMove.Move();
   }
   
   #endregion
   
   #region IReusableObject implementation
   public void Activate() {

      _isCaught = false;

      // Setting this flag stops SoccerBallSpawn from offering another ball.
      GameManager.ShowedSoccerBall = true;

      IsActive = true;

      if(_packedSprite == null) {
         _packedSprite = this.GetComponent<PackedSprite>();
      }

      GameManager.FX_Whistle.PlayFX();


      // The sign of a value in -0.5..0.5 gives direction +1 or -1.
      Vector3 direction = new Vector3(Mathf.Sign(UnityEngine.Random.value - 0.5f),0,0);

      // Flip sprite
      transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);

      // Activate sets no position itself, so placement depends on the mover's Refresh.
      _liveMove = new SoccerBallMove_Unity();
      (_liveMove as SoccerBallMove_Unity).Refresh(transform,300,direction);
      
      // The collider is enabled last, after the mover is set up; Deactivate disables it again.
      collider.enabled = true;

   }
   
   public bool IsMissionCompleted {
      get {
         // A catch ends the ball's run on the next FixedUpdate, even if the mover has not
         // finished.
         return _liveMove.IsMissionCompleted || _isCaught;
      }
   }
   
   public void Deactivate() {
      
      this.IsActive = false;
      GameManager.ReusableObjectsFactory.DownReusableObject(this);
      this.transform.position = new Vector3(-GameManager.ScreenWidth,0,0);
      
      collider.enabled = false;
      
   }
   
   public bool IsActive {get; private set;}
   #endregion
	
	void OnTriggerEnter(Collider otherCollider) {
		
		// Only contact with the Frog tag counts.
		if(otherCollider.tag == "Frog") {

         GameManager.Scores.GetSoccerBall();
         _isCaught = true;
         GameManager.FX_Goal.PlayFX();

		} 
		
		
	}
	
	
}
