using UnityEngine;
using System.Collections;

public class AddScoreController : MonoBehaviour {
	
	/// <summary>
	/// The text mesh.
	/// </summary>
	private tk2dTextMesh textMesh;
	// Use this for initialization
	void Awake () {
		textMesh = gameObject.GetComponent<tk2dTextMesh>();
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Shows the add score.
	/// </summary>
	/// <param name="isRemoveBean">If set to <c>true</c> is remove bean.</param>
	/// <param name="number">Number.</param>
	public void ShowAddScore(bool isRemoveBean,int number)
	{
		
		if(isRemoveBean == false)
		{
			textMesh.text = "+100";
			textMesh.color = Color.red;
			textMesh.Commit();
		}		
		else
		{
			Debug.Log("this number = "+number);
			
			if(number<=1)
			{
				textMesh.text = "+100";
				textMesh.Commit();
			}
			else
			{
				textMesh.text = "+"+ (100*(number-1)).ToString();
				textMesh.Commit();
			}
		}
		
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time",2f);
		args.Add("amount",new Vector3(0,100,0));
		iTween.MoveAdd(gameObject,args);
		
		StartCoroutine(Hide(2f));
	}
	
	/// <summary>
	/// Hide the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	private IEnumerator Hide(float time)
	{
		float beginTime = Time.time;
		Color startColor0 = new Color(textMesh.color.r,textMesh.color.g,textMesh.color.b,1);
		Color lastColor0 = new Color(textMesh.color.r,textMesh.color.g,textMesh.color.b,0);
		int i = 0;
		while(true)
		{
			yield return 1;
			float yTime = Time.time - beginTime;
			if(yTime > time)
			{
				break;
			}
			float smoothval = yTime / time;
			textMesh.color = Color.Lerp(startColor0, lastColor0, smoothval);
			textMesh.Commit();
			++i;
		}
		
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
