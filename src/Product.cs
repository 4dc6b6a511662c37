/*
 * Holds a product's display text, two store identifiers and an unlocked flag that callers change
 * through setUnlocked.
 */
using UnityEngine;

public class Product  {
	
	public string name;
	public string description;
	public string appleId;
	public string androidId;
	public bool unlocked = false;
	
	/// <summary>
	/// Never sets unlocked, so a new product starts locked.
	/// </summary>
	public Product(string name, string description, string appleId, string androidId){
		this.name = name;
		this.appleId = appleId;
		this.androidId = androidId;
		this.description = description;
	}
	
	public void setUnlocked(bool unlocked){
		this.unlocked = unlocked;
	}
	
}
