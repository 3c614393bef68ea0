/*
 * Scene-owned layer component; EndLayer detaches it from its parent scene.
 */
using UnityEngine;

public class BCLayer : MonoBehaviour {

	public int groupId;

	private BCScene _parentScene;	
	public BCScene parentScene {
		get{
			return _parentScene;
		}
		set {
			_parentScene = value;
		}
	}
	
	public bool backKeyEnable = true;
	
	public virtual void StartLayer(){
		
	}
	
	public virtual void EndLayer(){
		if(parentScene != null){
			parentScene.RemoveLayer( this );
			// Cleared so a repeated EndLayer call does nothing.
			parentScene = null;
		}
	}
}
