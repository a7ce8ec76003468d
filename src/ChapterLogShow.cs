/*
 * Queued sprite names and texts are shown one at a time in a banner that slides in from the left,
 * rests for one second, then slides off to the right. SetShow and SetLabelShow enqueue items and
 * start a pass only when nothing is showing. Each finished pass starts the next item or
 * deactivates the object. Queued sprites always show before queued texts.
 */
using UnityEngine;
using System.Collections;

public class ChapterLogShow : MonoBehaviour 
{
	public UISprite uiSprite;
	public UILabel uiLabel;
	int stage;
	bool beginShow;
	System.Collections.Queue queue;
	System.Collections.Queue labelQueue;
	float tempStayTime;
	public void SetLabelShowDelay(string txt, float delay)
	{
		// The coroutine runs on this component, so the GameObject must be active when this is
		// called.
		StartCoroutine(DoSetLabelShowDelay(txt, delay));
	}
	IEnumerator DoSetLabelShowDelay(string txt, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetLabelShow(txt);
	}
	public void SetLabelShow(string txt)
	{
		EsureQueueInit();
		
		labelQueue.Enqueue(txt);
		if(queue.Count+labelQueue.Count==1 && !beginShow)
		{
			DoOnceShow();
		}
	}
	public void SetShow(string spriteName)
	{
		EsureQueueInit();
		
		queue.Enqueue(spriteName);
		// As with texts, an item added while another is showing waits for that pass to finish.
		if(queue.Count+labelQueue.Count==1 && !beginShow)
		{
			DoOnceShow();
		}
	}
	void EsureQueueInit()
	{
		if(queue==null)
		{
			queue=new System.Collections.Queue();
		}
		if(labelQueue==null)
		{
			labelQueue=new System.Collections.Queue();
		}
	}
	void DoOnceShow()
	{
		if(queue.Count>0)
		{
			string name=(string)queue.Dequeue();
			uiSprite.spriteName=name;
			uiSprite.gameObject.SetActive(true);
			uiLabel.gameObject.SetActive(false);
		}
		else if(labelQueue.Count>0)
		{
			string txt=(string)labelQueue.Dequeue();
			uiLabel.text=txt;
			uiSprite.gameObject.SetActive(false);
			uiLabel.gameObject.SetActive(true);
		}

		
		// Resetting the position and stage here lets Update chain straight into the next item.
		transform.localPosition=new Vector3(-1000,100,0);
		stage=0;
		beginShow=true;
	}

	void Update () {
		if(BattleMap.instance.gameStop)
		{
			return;
		}
		
		if(beginShow)
		{
			if(stage==0)
			{
				if(transform.localPosition.x<0)
				{
					transform.Translate(Time.deltaTime*5, 0, 0);
				}
				else
				{
					transform.localPosition=new Vector3(0,100,0);
					tempStayTime=0;
					stage=1;
				}
			}
			else if(stage==1)
			{
				tempStayTime+=Time.deltaTime;
				// One second of rest, counted only while the game is not stopped.
				if(tempStayTime>=1)
				{
					stage=2;
				}
			}
			else if(stage==2)
			{
				transform.Translate(Time.deltaTime*5, 0, 0);
				if(transform.localPosition.x>1000)
				{
					if(queue.Count+labelQueue.Count>0)
					{
						DoOnceShow();
					}
					else
					{
						beginShow=false;
						gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
