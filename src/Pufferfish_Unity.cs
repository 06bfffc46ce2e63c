/*
 * Pooled pufferfish enemy. Activate places it just off a random screen side and hands movement to
 * a fresh PufferfishMove_Unity. FixedUpdate moves it until that mover reports its mission done,
 * and Deactivate then returns it to the ReusableObjectsFactory pool. It starts in the Ignore
 * state, which Frog_Unity skips on contact, until Live switches it to Live; Die marks it Dead,
 * scores it and informs the mover.
 */
using UnityEngine;

public class Pufferfish_Unity : MonoBehaviour,FrozenFramework.ReusableObject.IReusableObject<ReusableObjectType>,IEnemy,IMove{

   #region IEnemy implementation

   public EnemyStateType State { get; private set; }
   
   #endregion


   PackedSprite _sprite;

   void Start () {
   
   }

   void FixedUpdate () {
   
      if(IsActive) {
         Move();

         // Checked after Move, so the object returns to the pool on the same step its mover
         // finishes.
         if(IsMissionCompleted) {

            Deactivate();

         }

      }
      
   }

   #region IReusableObject implementation




   public ReusableObjectType Type {
      get {
         return ReusableObjectType.Pufferfish;
      }
   }
   #endregion
   
   /// <summary>
   /// Move and IsMissionCompleted forward to this mover, so both rely on Activate having set it.
   /// </summary>
   IMove _liveMove;
   #region IMove implementation
   public void Move () {
      _liveMove.Move();
   }
   public bool IsMissionCompleted {
      get {
         return _liveMove.IsMissionCompleted;
      }
   }
   #endregion

   #region IReusableObject implementation
   public void Activate () {

      collider.enabled = true;

      // The sprite and its animation-complete callback are fetched once, on first activation,
      // because Start does nothing.
      if(_sprite == null) {
         _sprite = this.GetComponent<PackedSprite>(); 
         _sprite.SetAnimCompleteDelegate(AnimCompleteDelegate);
      }

      // Frog_Unity ignores a pufferfish in this state, so it cannot hurt the frog until Live is
      // called.
      State = EnemyStateType.Ignore;

      IsActive = true;

      // The sign of Random.value minus 0.5 is random: +1 enters from the left moving right, -1
      // enters from the right.
      Vector3 direction = new Vector3(Mathf.Sign(Random.value - 0.5f),0,0);

      _liveMove = new PufferfishMove_Unity();
      (_liveMove as PufferfishMove_Unity).Refresh(transform,direction);

      // Flip sprite
      transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);

      // The spawn point sits half a collider width beyond the screen edge, at a height between
      // half the sprite height and one fifth of the screen above that.
      if(direction.x > 0) {

         // Left
         transform.position = new Vector3(-GameManager.ScreenWidth / 2 - collider.bounds.size.x / 2, _sprite.height / 2 + GameManager.ScreenHeight / 5 * Random.value,0);


      } else {

         // Right
         transform.position = new Vector3(GameManager.ScreenWidth / 2 + collider.bounds.size.x / 2, _sprite.height / 2 +  GameManager.ScreenHeight / 5 * Random.value, 0);

      }
      
   

   }
   public void Deactivate () {

      this.IsActive = false;
      // Handed back to the pool before being parked off-screen with its collider disabled.
      GameManager.ReusableObjectsFactory.DownReusableObject(this);
      this.transform.position = new Vector3(-GameManager.ScreenWidth,0,0);
      collider.enabled = false;

      
      
   }
   
   public bool IsActive { get; private set; }

   #endregion

   /// <summary>
   /// Makes the enemy dangerous to the frog and starts the inflate animation, which
   /// AnimCompleteDelegate follows with fly.
   /// </summary>
   public void Live() {

      State = EnemyStateType.Live;

      _sprite.PlayAnim("inflate");
      _sprite.SetDrawLayer(7);

      GameManager.FX_BaiacuOn.PlayFX();

   }

   /// <summary>
   /// Sets the combo position and score, then passes the death to the mover; FixedUpdate
   /// deactivates the fish once the mover reports completion.
   /// </summary>
   public void Die() {

      State = EnemyStateType.Dead;

      GameManager.HUD.SetComboPostition(transform.position);
      GameManager.Scores.KilledPufferfish();

      (_liveMove as PufferfishMove_Unity).Die();

      GameManager.FX_BaiacuOff.PlayFX();

   }

   void AnimCompleteDelegate(SpriteBase sprite) {
      
      // Only inflate is followed by another animation here.
      if(_sprite.GetCurAnim().name == "inflate") {

         _sprite.PlayAnim("fly");
         
         
      }


   }



}
