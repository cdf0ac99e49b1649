/*
 * Draws a weighted random outcome. The constructor fills a 100-slot deck, repeating each name as
 * many times as its count, and shuffles it. TryYourChance then returns a random slot, so a count
 * of 30 gives a 30% chance.
 */
using UnityEngine;


public class KingdomChance {

	#region Fields
	
	string[] nameOfChances ;
	int[] amountOfChances ;
	
	string[] shuffleArr ;
	
	int _rand ;
	string _temp = " ";
	
	string currentChance = string.Empty ;
	#endregion
	#region Constuctors
	
	public KingdomChance (string[] _names , int[] percentages)
	{
		nameOfChances = 	_names;
		amountOfChances  = percentages;
		
		createShuffleArray ();
	}
	#endregion
	
	/// <summary>
	/// Counts pair with names by index and must total at most 100. If the total is below 100, the
	/// remaining slots stay null.
	/// </summary>
	void createShuffleArray ()
	{
		shuffleArr = new string[100];
		
		int amountOfLoops = 0 ;
		 
		for (int i = 0; i < amountOfChances.Length; i++) {
			for (int j = 0; j < amountOfChances[i]; j++) {
				shuffleArr[amountOfLoops] = nameOfChances[i];
				
				amountOfLoops ++;
				
			}
		}
		
		reshuffleDeck (shuffleArr);
	}
	
	
	void reshuffleDeck (string[] _arr)
	{
		for (int i = 0; i < _arr.Length; i++) {
			
			_temp = _arr [i];
			
			// The int overload excludes the maximum, so index i swaps with any slot from i to the
			// end, itself included.
			_rand = Random.Range (i, _arr.Length);
			// Storing swap randomization.
			
			_arr [i] = _arr [_rand];
			
			_arr[_rand] = _temp ;
		}
	}
	
	public string TryYourChance ()
	{
		_rand = Random.Range (0, 100);
		
		currentChance = shuffleArr[_rand];
		
		return currentChance ;
	}
	
	public void ReShuffle ()
	{
		reshuffleDeck (shuffleArr);
	}
}
