/*
 * Holds the text, file names, numeric id and package id of one wingsuit skin, filled by its
 * constructor.
 */
using UnityEngine;

public class WingsuitSkin
{	
	public string name;
	public string description;
	public string unlockDescription;
	public string filename;
	public string iconFilename;
	public int id;
	public string packageId;
	
	/// <summary>
	/// Each argument is stored unchanged in its matching field, with no checks, so null strings or
	/// repeated ids are kept as given.
	/// </summary>
	public WingsuitSkin(int id, string name, string description, string unlockDescription, string filename, string iconFilename, string packageId){
		this.name = name;
		this.id = id;
		this.description = description;
		this.unlockDescription = unlockDescription;
		this.filename = filename;
		this.iconFilename = iconFilename;
		this.packageId = packageId;

	}
}
