using UnityEngine;

/// <summary>
/// One flyable level: the scene it loads, the title the menus show, its level select images and
/// what unlocks it.
/// </summary>
public class Level
{
	public string name;
	public string title;
	public Texture2D levelImage;
	public Texture2D levelImageLocked;
	public string unlockDescription;
	public bool availableInLiteVersion;
	
	public Level(string name, string title, string unlockDescription, bool availableInLiteVersion){
		this.name = name;
		this.title = title;
		this.unlockDescription = unlockDescription;
		this.availableInLiteVersion = availableInLiteVersion;
		levelImage = Resources.Load("Levels/"+name) as Texture2D;
		levelImageLocked = Resources.Load("Levels/"+name+"_locked") as Texture2D;
	}
}
