using UnityEngine;
using System;

public class Frog_Unity : MonoBehaviour,FrozenFramework.ReusableObject.IReusableObject<ReusableObjectType>  {

   public float _gravity = Constants.Gravity;
   [HideInInspector]
   public float _ySpeed;

   public FrogStateType State { get; private set; }


   float _x;
   float _y;

   bool _doJumpNextUpdate;
   float _waitToStart;

   PackedSprite _sprite;
   TongueAreaDetector _tongueAreaDetector;
   
   float _jumpSpeed;

   float _hitY;
   string _myAnim;

   Vector3 _alligatorHead;

   bool _invencibleByBugs;

   void Start () {

      _sprite = this.GetComponent<PackedSprite>();
      _sprite.SetAnimCompleteDelegate(AnimCompleteDelegate);

      State = FrogStateType.Normal;

      if(_tongueAreaDetector == null) {
         _tongueAreaDetector = transform.FindChild("TongueAreaDetector").GetComponent<TongueAreaDetector>();
      }

   }

   float InvencibleTime {get; set;}
   float ColorInvencibleTime {get; set;}

   float? _jumpHeight;
   float JumpHeight {
      get {
         if(!_jumpHeight.HasValue) {
          
            _jumpHeight = GameManager.ScreenHeight / 2.5f - collider.bounds.size.y;

         }
         
         return _jumpHeight.Value;
      }
   }

   void FixedUpdate () {
      
      if(IsActive) {

         if(UnityEngine.Random.value < 0.001f) {

            GameManager.FX_Reactions.PlayFX();
            
         }

         Lilypad_Unity lilypad = GameManager.Lilypad;
         
         float deltaTime = Time.deltaTime;

         if(deltaTime > Constants.LimitDeltaTime) {

            return;

         }

         #region DONT UPDATE

         if(State == FrogStateType.Splash) {
           
            return;

         } else if(State == FrogStateType.GameOver) {
            
            if(_y < GameManager.Lilypad.LastPosition.y) {

               State = FrogStateType.Splash;

               PlayAnim("splash");
               
               GameManager.Lilypad.Deactivate();

               int max = UnityEngine.Random.Range(5,10);

               for(int i = 0; i < max; i++) {

                  WaterParticle_Unity part = (WaterParticle_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.WaterParticle);
                  part.Reset(transform.position,transform.position.y,_ySpeed);
                  part.Activate();
                  
               }

               GameManager.FX_WaterDrop.PlayFX();

               return;

            }

         }

         #endregion

         if(_y < -100) {

            Deactivate();
            GameManager.StartGameOver();

         }
         

         _ySpeed += _gravity * deltaTime;
         
         if(_doJumpNextUpdate) {

            PlayAnim("jumping");

            _jumpSpeed = Mathf.Sqrt(-2 * _gravity * (JumpHeight -(_y - _hitY)));
            
            if(!float.IsNaN(_jumpSpeed)) {

               _ySpeed = _jumpSpeed;
               
            }

            _doJumpNextUpdate = false;
            
         }

         RefreshJumpAnim();
         
         
         _x = lilypad.LastPosition.x;
         _y += _ySpeed * deltaTime;
         
         #region State logic
         
         switch(State) {
            
         case FrogStateType.LostLife:
            
            float y = lilypad.collider.bounds.max.y + collider.bounds.size.y / 2;

            if(_y <= y) {

               _waitToStart -= deltaTime;

            }

            if(_waitToStart <= 0) {

               GameManager.FX_Dizzy.StopFX();
               
               _waitToStart = 0;
               
               State = FrogStateType.Normal;
               _doJumpNextUpdate = true;
               
               _hitY = lilypad.transform.position.y;
               
               _y = y;

               StartInvencibility(false);
               
            } else if(_waitToStart != Constants.TimeToRestart) {

               _y = y;

            }
            
            break;

         case FrogStateType.GoingToAlligator:

            _x = _alligatorHead.x;
            _y = Mathf.Max(_y,_alligatorHead.y - 3);

            break;

         case FrogStateType.Invencible:

            if(InvencibleTime > 0.15) {
               
               StarPower_Unity star = (StarPower_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.StarPower);
               star.Reset(transform.position);
               star.Activate();
               star.transform.rotation = Quaternion.Euler(new Vector3(0,0,360 * UnityEngine.Random.value));

            } 

            InvencibleTime -= deltaTime;
            ColorInvencibleTime -= deltaTime;

            if(ColorInvencibleTime <= 0) {

               if(_sprite.Color.b == 0) {

                  _sprite.Color = new Color(255,255,255);

               } else {

                  _sprite.Color = new Color(255,255,0);

               }

               ColorInvencibleTime = Constants.ColorInvencibleTime;

            }

            if(InvencibleTime <= 0) {

               _invencibleByBugs = false;

               State = FrogStateType.Normal;

               _sprite.Color = new Color(255,255,255);

            }

            break;
            
         default:
            
            break;
            
         }
         
         #endregion

         rigidbody.position = new Vector3(_x,_y,0);
         
      }
      
   }

   void RefreshJumpAnim() {

      if(State != FrogStateType.GoingToAlligator && State != FrogStateType.GameOver && State != FrogStateType.LostLife) {
         
         if(_ySpeed > 0) {

            if(_ySpeed < _jumpSpeed * 0.2f) {

               PlayAnim("down");

            } else if(_ySpeed < _jumpSpeed * 0.9f) {

               PlayAnim("up");

            }
            
         } else if(_ySpeed < -150) {

            PlayAnim("downFast");

         }

      }

   }

   void PlayAnim(string anim) {

      if(_myAnim != anim) {

         _myAnim = anim;

         _sprite.PlayAnim(anim);

      }

   }

   public void AddY(float y) {

      _y += y;

   }

   void OnTriggerEnter(Collider otherCollider) {
      
      if(IsActive) {
	
      Lilypad_Unity lilypad = GameManager.Lilypad;
      
      if(otherCollider.tag == "Bird") {

         Bird_Unity bird = otherCollider.GetComponent<Bird_Unity>();

         if(bird.State == EnemyStateType.Dead || bird.State == EnemyStateType.Splash) {

            return;

         }
         
         if(State == FrogStateType.Normal) {

            if(_ySpeed < 0) {

               bird.Die();

               _doJumpNextUpdate = true;
               _hitY = bird.transform.position.y;
               
            } else {

               #if UNITY_ANDROID || UNITY_IPHONE
               Handheld.Vibrate();
               #endif

               GameManager.LostFrogLife();

               if(GameManager.FrogLives <= 0) {

                  Die();

               } else {

                  LostLife();

               }

               _ySpeed = 0;

            }

         } else if(State == FrogStateType.Invencible) {
            
            bird.Die();
            
            if(_ySpeed < 0) {
               
               _doJumpNextUpdate = true;
               _hitY = bird.transform.position.y;
               
            }
            
         }
         
         
      } else if(otherCollider.tag == "Pufferfish") {

         Pufferfish_Unity pufferfish = otherCollider.GetComponent<Pufferfish_Unity>();
         
         if(pufferfish.State == EnemyStateType.Dead || pufferfish.State == EnemyStateType.Ignore) {
            
            return;
            
         }
         
         if(State == FrogStateType.Normal) {

            #if UNITY_ANDROID || UNITY_IPHONE
            Handheld.Vibrate();
            #endif

            GameManager.LostFrogLife();
            
            if(GameManager.FrogLives <= 0) {
               
               Die();
               
            } else {
               
               LostLife();
               
            }
            
            _ySpeed = 0;
            
         } else if(State == FrogStateType.Invencible) {
            
            if(pufferfish.State != EnemyStateType.Dead) {

               pufferfish.Die();

            }
            
         }
			
		} else if(otherCollider.tag == "Eagle") {

         Eagle_Unity eagle = otherCollider.GetComponent<Eagle_Unity>();

         if(eagle.State == EnemyStateType.Dead || eagle.State == EnemyStateType.Splash) {

            return;

         }
         
         if(State == FrogStateType.Normal) {
            
            if(_ySpeed < 0) {
               
               eagle.Die();
               
               _doJumpNextUpdate = true;
               _hitY = eagle.transform.position.y;
               
            } else {

               #if UNITY_ANDROID || UNITY_IPHONE
               Handheld.Vibrate();
               #endif

               GameManager.LostFrogLife();
               
               if(GameManager.FrogLives <= 0) {
                  
                  Die();
                  
               } else {
                  
                  LostLife();
                  
               }
               
               _ySpeed = 0;
               
            }
            
         } else if(State == FrogStateType.Invencible) {
            
            eagle.Die();
            
            if(_ySpeed < 0) {
               
               _doJumpNextUpdate = true;
               _hitY = otherCollider.transform.position.y;
               
            }
            
         }
			
		} else if(otherCollider.tag == "AlligatorBody") {

         if(!CanJumpOver) {

            return;

         }

         if(lilypad.collider.bounds.Intersects(otherCollider.bounds)) {

            GameManager.Scores.KilledAlligator();

            _doJumpNextUpdate = true;
            _hitY = otherCollider.transform.position.y;
            otherCollider.transform.parent.GetComponent<Alligator_Unity>().Die();

         }
			
		} else if(otherCollider.tag == "Hourglass") {
					
		} else if(otherCollider.tag == "Firefly") {
			
		} else {
			
			if(State == FrogStateType.Normal || State == FrogStateType.Invencible) {

            if(otherCollider.tag == "Lilypad") {

               GameManager.HUD.SetComboPostition(GameManager.Lilypad.transform.position);
               
               if(UnityEngine.Random.value < 0.001f * GameManager.Scores.Combo) {
                  
                  GameManager.FX_Reactions.PlayFX();
                  
               }
               
               GameManager.Scores.ResetCombo();
					
					_doJumpNextUpdate = true;
					
					_hitY = GameManager.Lilypad.transform.position.y;
					
					GameManager.FX_Jump.PlayFX();
					
					GameManager.Lilypad.Bump();
					
				}
				
			}
			
      }

	}
      
   }

   public bool SpeedUpSound {
      get {
         return State == FrogStateType.Invencible && _invencibleByBugs;
      }
   }

   void OnTriggerStay(Collider otherCollider) {
  
      if(State == FrogStateType.Normal || State == FrogStateType.Invencible) {
         
         if(otherCollider.gameObject == GameManager.Lilypad) {
            
            OnTriggerEnter(otherCollider);
            
         }
         
      }

   }
   

   bool CanJumpOver {
      get {
         return State != FrogStateType.GameOver && State != FrogStateType.GoingToAlligator && State != FrogStateType.LostLife;
      }
   }


   void Die() {
      
      State = FrogStateType.GameOver;
      
      PlayAnim("die");
      
      GameManager.FX_Damage.PlayFX();
      
   }

   void LostLife() {

      GameManager.FX_Damage.PlayFX();

      PlayAnim("confuse");

      State = FrogStateType.LostLife;
      
      _waitToStart = Constants.TimeToRestart;
      
      GameManager.FX_Dizzy.PlayFX();
      GameManager.Scores.ResetCombo();

   }

   public void StartInvencibility(bool invencibleByBugs) {

      if(GameManager.GameModeType == GameModeType.Tutorial && !invencibleByBugs && GameManager.Tutorial.State != Tutorial.TutorialState.Pufferfish) {

         return;

      }

      if(State == FrogStateType.LostLife) {

         _doJumpNextUpdate = true;
         
         _y = GameManager.Lilypad.collider.bounds.max.y + collider.bounds.size.y / 2;

      }
      
      _invencibleByBugs = invencibleByBugs;

      GameManager.FX_Dizzy.StopFX();

      State = FrogStateType.Invencible;
      
      InvencibleTime = Constants.InvencibleTime;
      
      ColorInvencibleTime = Constants.ColorInvencibleTime;
      
      _sprite.Color = new Color(255,255,0);
      
   }

   public void GoingToAlligator(Vector3 head) {

      _alligatorHead = head;

      State = FrogStateType.GoingToAlligator;

      PlayAnim("die");

   }

   public void DieByAlligator() {

      State = FrogStateType.GameOver;

      Deactivate();

      if(GameManager.GameModeType == GameModeType.Tutorial) {

         GameManager.GameModeType = GameModeType.Normal;
         GameManager.DisableAll();

         System.Action callback = delegate {

            GameManager.ResetGame();

         };

         GameManager.PopupScript.EnqueueShow(new PopupItem(Strings.Get(StringsKeys.TutorialEndTitle),Strings.Get(StringsKeys.TutorialEndContent),callback));


      } else {

         GameManager.StartGameOver();
 
      }

   }



   #region IReusableObject implementation
   
   public ReusableObjectType Type {
      get {
         return ReusableObjectType.Frog;
      }
   }

   public void Activate () {

      _waitToStart = 0;

      IsActive = true;

      State = FrogStateType.LostLife;

      transform.position = new Vector3(0,40,0);
      _y = 40;

      if(_tongueAreaDetector == null) {

         _tongueAreaDetector = transform.FindChild("TongueAreaDetector").GetComponent<TongueAreaDetector>();

      }

      _tongueAreaDetector.Reset();

   }
   public void Deactivate () {

      IsActive = false;

      transform.position = new Vector3(GameManager.ScreenWidth,0,0);

   }

   public bool IsActive {get; private set;}
   #endregion


   void AnimCompleteDelegate(SpriteBase sprite) {
      
      if(_sprite.GetCurAnim().name == "splash") {
         
         
         Deactivate();
         GameManager.StartGameOver();
         
         
      }
      
      
   }
}
