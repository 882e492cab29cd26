/*
 * Shared lifecycle for popup dialogs. Init finds the open and close TweenManager components and
 * the coverBG backdrop. Open and Close are coroutines that run those tweens, and the virtual hooks
 * let subclasses react. Close calls OnStartClose before its tween and calls OnClose only after the
 * tween stops, so cleanup in OnClose waits for the animation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Dialog base.
/// </summary>
public class DialogBase : MonoBehaviour
{
	// open and close tween
	private  TweenManager openTween = null;
	private TweenManager closeTween = null ;

	private Transform cover = null;
	
	/// <summary>
	/// dialogBase created from DialogManager.Must call this function.
	/// </summary>
	public virtual void OnCreate ()  
	{	
	}
	
	/// <summary>
	/// Called when [opening dialog].
	/// </summary>
	public virtual void OnOpen() 
	{
	}
	
	/// <summary>
	/// Called when [closing dialog].
	/// </summary>
	public virtual void OnClose() 
	{	
	}
	
	/// <summary>
	/// Called when starting close dialog .
	/// </summary>
	public virtual void OnStartClose()
	{
	}
	
	public void Init()
	{
		TweenManager[] temp_tweenManager =GetComponents<TweenManager>();
		
		// Exactly two tweens are expected; any other count is logged, and setup continues with
		// whichever names match.
		if(temp_tweenManager.Length!=2)
		{
			Debug.LogError(transform.name+": do not has tweenmanager.");	
		}
		
		for(int i=0;i<temp_tweenManager.Length;i++)
		{
			if(temp_tweenManager[i].tweenName == "OpenTween")
			{
				openTween = temp_tweenManager[i];	
			}
			
			if(temp_tweenManager[i].tweenName == "CloseTween")
			{
				closeTween = temp_tweenManager[i];	
			}
		}

		cover = transform.FindChild("coverBG");
	}
	
	public virtual IEnumerator Open()
	{
		yield return 1;
		OnOpen();
		if(openTween!=null)
		{
			StartCover();
			openTween.Excute();
		}
	}
	
	public  virtual IEnumerator Close()
	{

		yield return 1;
		OnStartClose();
		
		// Without a CloseTween, the cover is not hidden and OnClose is never called.
		if(closeTween!=null)
		{
			StopCover();
			closeTween.Excute();
			// Polls once per frame until the tween reports that it has stopped.
			while(true)
			{
				yield return 1;
				if(closeTween.isRun()==false)
				{
					OnClose();
					break;	
				}
			}
		}
	}	
	
	
	
	public bool isPlayingAnimation()
	{
		return (isPlayingOpenAnimation() || isPlayingCloseAnimation());
	}

	
	public bool isPlayingOpenAnimation()
	{
		// Unity's object-to-bool check treats a missing or destroyed TweenManager as false.
		if(openTween)
			return openTween.isRun();
		return false;
	}
	
	public bool isPlayingCloseAnimation()
	{
		if(closeTween)
			return closeTween.isRun();
		return false;
	}
	
	protected void StartCover()
	{
		if(cover)
		{
			cover.gameObject.SetActive(true);
		}
	}
	
	protected void StopCover()
	{
		if(cover)
		{
			cover.gameObject.SetActive(false);
		}
	}
}
