/*
 * Drives a character's legacy Animation component. Start picks the walk clip and assigns layers,
 * wrap modes and speeds to each clip that exists, and SetSpeed cross-fades between idle, walk and
 * run from a movement speed. Start must run before SetSpeed, since it fills in animationWalk when
 * secondWalkAnimation is set.
 */
using UnityEngine;

[System.Serializable]
public class AIAnimation : MonoBehaviour{
	float minimumWalkSpeed = 0.5f;
	public bool secondWalkAnimation = false;
	public float animWalkSpeed = 1.0f;
	public float animRunSpeed = 1.0f;
	 
	 public string animationWalk;
	
	  public virtual void Start () { 
	  // The integer Range returns 0 to 99, so values 51 to 99 pick "Walk" and 0 to 50 pick
	  // "Walk2"; without this flag, animationWalk keeps its serialized value.
	  if (secondWalkAnimation){
		if (Random.Range (0,100) > 50){
		   animationWalk = "Walk";
		}else{
		  animationWalk = "Walk2";
		}
	  }
      animation.wrapMode = WrapMode.Loop;
      
      // One-shot actions sit on layer 3, above Aim on 2 and locomotion on 1, so they override
      // movement while playing.
      if (animation["Shoot"]){
      animation["Shoot"].layer = 3;
      animation["Shoot"].wrapMode = WrapMode.Once;
      } 
      if (animation["Attack"]){
      animation["Attack"].layer = 3;
      animation["Attack"].wrapMode = WrapMode.Once;
      }  
      if (animation["Take Damage"]){
      animation["Take Damage"].layer = 3;
      animation["Take Damage"].wrapMode = WrapMode.Once;
      }  
       if (animation["Take Damage2"]){
      animation["Take Damage2"].layer = 3;
      animation["Take Damage2"].wrapMode = WrapMode.Once;
      } 
      if (animation["Strafe"]){
      animation["Strafe"].speed = 1.5f;
      animation["Strafe"].layer = 1;
     }
     if (animation["StrafeL"]){
      animation["StrafeL"].speed = 1.5f;
      animation["StrafeL"].layer = 1;
      }   
       
      if (animation["Aim"])
      animation["Aim"].layer = 2;
    
      if (animation["Run"]){
      animation["Run"].speed = animRunSpeed;
      animation["Run"].layer = 1;
      }      
        if (animation[animationWalk]){
      animation[animationWalk].speed = animWalkSpeed;
      animation[animationWalk].layer = 1;
      }  
        
	  if (animation["Idle"])
      animation["Idle"].layer = 1;   

	}
	
	 /// <summary>
	 /// For example, speed 3 plays the walk clip and 0.5 plays Idle; above 5 with no Run clip,
	 /// nothing is cross-faded and the current clip continues.
	 /// </summary>
	 public virtual void  SetSpeed ( float speed  ){
		if (speed > 5){
			if (animation["Run"]){
				animation.CrossFade ("Run");
			}
		}else if (speed <= minimumWalkSpeed){
			animation.CrossFade ("Idle");
		}else{
			animation.CrossFade (animationWalk);
		}
	}
}
