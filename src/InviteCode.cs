/*
 * Random code generator whose constructor builds ten 6-digit numeric strings and only logs them,
 * keeping none.
 */
using UnityEngine;

public class InviteCode  {

	public string InviteCodeStr ;
	
	public  InviteCode()
	{
		for(int i=0;i<10;i++)
		{
		SpawnNumber(6);
		}
	}
	
	
	private void CreateInviteCode()
	{
		
	}
	
	
	private string SpawnNumber(int temp_digit)
	{
		string temp_numString = null;
		for(int i=0;i<temp_digit;i++)
		{
			temp_numString += Random.Range(0,10).ToString();
				
			
		}
		
		Debug.Log(temp_numString);
		
		return temp_numString;
	}
	
	private string SpawnChar(int temp_digit)
	{
		string temp_charString = null;
		
		for(int i=0;i<temp_digit;i++)
		{
			// Range(1,27) yields 1 to 26, so the code point added to the string runs from 66 to
			// 91.
			int char_ascii = Random.Range(1,27);
			temp_charString += char.ConvertFromUtf32(char_ascii+65);
			
		}
		
		
		Debug.Log(temp_charString);
		return temp_charString;
	}
}
