/*
 * Holds shared integer constants: single-bit layer masks, their matching layer indices, and three
 * ordering values.
 */
using UnityEngine;

public static class LayerGame 
{
	/// <summary>
	/// Each mask is the bit for the index below with the same suffix: 1 &lt;&lt; 8 is 256, layer 8.
	/// </summary>
	public const int Phy_DogLayer1 =  (1 << 8); 
	public const int Phy_DogLayer2 =  (1 << 9); 
	public const int Phy_DogLayer3 =  (1 << 10); 
	public const int Phy_ObjetoLayer1 =  (1 << 11); 
	public const int Phy_ObjetoLayer2 =  (1 << 12); 
	public const int Phy_ObjetoLayer3 =  (1 << 13); 

	public const int Layer_laser =  (4); 
	public const int Layer_Dog1 =  (8); 
	public const int Layer_Dog2 =  (9); 
	public const int Layer_Dog3 =  (10); 
	public const int Layer_Objeto1 =  (11); 
	public const int Layer_Objeto2 =  (12); 
	public const int Layer_Objeto3 =  (13); 

	public const int Ord_Carril1 = 1; 
	public const int Ord_Carril2 = 2; 
	public const int Ord_Carril3 = 3; 
}
