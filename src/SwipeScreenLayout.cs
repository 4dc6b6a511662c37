/*
 * Builds GUI rectangles anchored to nine screen positions, plus helpers that scale sizes from a
 * 960 by 640 layout to the current screen. Each anchor has two overloads: float offsets are
 * fractions of the screen size, int offsets are pixels, and sizes are always pixels. Rects use GUI
 * coordinates, with y growing downward from the top edge.
 */
using UnityEngine;

public class SwipeScreenLayout {

public SwipeScreenLayout(){
	
}
	
/// <summary>
/// Scales a width by screen width over 960, so on a 1920-wide screen 100 becomes 200.
/// </summary>
public float resModX(float sizeX){
	float newX = (Screen.width / 960f) * sizeX;
	return newX;
}

/// <summary>
/// Uses a 640 reference height, so the two axes scale independently and the aspect ratio can
/// change.
/// </summary>
public float resModY(float sizeY){
	float newY = (Screen.height / 640f) * sizeY;
	return newY;
}
	
/// <summary>
/// An offset of 0.1f on a 960-wide screen puts the left edge at 96 pixels; passing int literals
/// selects the pixel overload below instead.
/// </summary>
public Rect TopLeft(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(0 + Screen.width * offsetX, 0 + Screen.height * offsetY, sizeX, sizeY);
	
	return rect;
}

public Rect TopLeft(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(0 + offsetX, 0 + offsetY, sizeX, sizeY);
	
	return rect;
}

/// <summary>
/// Centres the rect horizontally by subtracting half its width; Screen.width/2 is integer division,
/// so an odd width rounds the centre down.
/// </summary>
public Rect Top(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width/2 + Screen.width * offsetX - sizeX/2, 0 + Screen.height * offsetY, sizeX, sizeY);
	
	return rect;
}

public Rect Top(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width/2 + offsetX - sizeX/2, 0 + offsetY, sizeX, sizeY);
	
	return rect;
}

/// <summary>
/// Offsets count inward from the right edge: TopRight(0.1f, 0.05f, 200, 50) on 960 by 640 gives x =
/// 960 - 96 - 200 = 664 and y = 32.
/// </summary>
public Rect TopRight(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width - Screen.width * offsetX - sizeX, 0 + Screen.height * offsetY, sizeX, sizeY);
	
	return rect;
}

public Rect TopRight(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width - offsetX - sizeX, 0 + offsetY, sizeX, sizeY);
	
	return rect;
}
	

public Rect Left(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(0 + Screen.width * offsetX, (Screen.height / 2) + Screen.height * offsetY - sizeY/2, sizeX, sizeY);
	
	return rect;
}

public Rect Left(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(0 + offsetX, (Screen.height / 2) + offsetY - sizeY/2, sizeX, sizeY);
	
	return rect;
}

public Rect Middle(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect((Screen.width / 2) + Screen.width * offsetX - sizeX/2, (Screen.height / 2) + Screen.height * offsetY - sizeY/2, sizeX, sizeY);
	
	return rect;
}

public Rect Middle(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect((Screen.width / 2) + offsetX - sizeX/2, (Screen.height / 2) + offsetY - sizeY/2, sizeX, sizeY);
	return rect;
}

public Rect Right(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width - Screen.width * offsetX - sizeX, (Screen.height / 2) + Screen.height * offsetY - sizeY/2, sizeX, sizeY);
	
	return rect;
}

public Rect Right(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width - offsetX - sizeX, (Screen.height / 2) + offsetY - sizeY/2, sizeX, sizeY);
	
	return rect;
}

/// <summary>
/// offsetY places the rect's bottom edge, not its top, that far above the screen bottom, which is
/// why sizeY is subtracted.
/// </summary>
public Rect BottomLeft(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(0 + Screen.width * offsetX, Screen.height - Screen.height * offsetY - sizeY, sizeX, sizeY);
	
	return rect;
}

public Rect BottomLeft(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(0 + offsetX, Screen.height - offsetY  - sizeY, sizeX, sizeY);
	return rect;
}

public Rect Bottom(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect((Screen.width / 2) - Screen.width * offsetX - sizeX/2, Screen.height - Screen.height * offsetY - sizeY, sizeX, sizeY);
	
	return rect;
}

public Rect Bottom(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect((Screen.width / 2) - offsetX - sizeX/2, Screen.height - offsetY - sizeY, sizeX, sizeY);
	
	return rect;
}

public Rect BottomRight(int offsetX, int offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width - offsetX - sizeX, Screen.height - offsetY - sizeY, sizeX, sizeY);
	
	return rect;
}

public Rect BottomRight(float offsetX, float offsetY,float sizeX, float sizeY){
	Rect rect = new Rect(Screen.width - Screen.width * offsetX - sizeX, Screen.height - Screen.height * offsetY - sizeY, sizeX, sizeY);
	
	return rect;
}


}
