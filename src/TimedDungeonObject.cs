/*
 * Base for usable map objects with an optional turn countdown. Start runs Activate, which after a
 * short random delay registers the object in levelObjects and marks its cell, plus nearby cells if
 * activatedInRadius, with a UseObject message carrying its index. Activate then builds the
 * object's HUD bar. Update reveals the bar once the object leaves fog, and only then lets
 * RefreshTimer count down; Remove reverses the registration and cell marks and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class TimedDungeonObject : MonoBehaviour {
	public Cell currentCell;
	public int timeToLive = 3;
	private int id;
	public GameObject activeEffect;
	public GameObject createdBar;
    private bool isInvisible = true;
	public UILabel timerLeft;
	public HUDText hudText;
	public bool isTimed;
	public bool nowTimed;
	public bool isUnwalkable;
	public bool activatedInRadius;
	public string icon;
	
	float lastCheck;
	
	public string objectName;
	public string objectDescription;
    public string nameRus;
    public string descriptionRus;
    public string nameCN;
    public string descrCN;
    public string objectNameFr;
    public string objectNameGer;
    public string descriptionFr;
    public string descriptionGer;
	public float bonusDelay;
	public GameObject disappearEffect;
	
	void Start()
	{
		StartCoroutine("Activate");
	}
	
	public virtual void RefreshTimer()
	{
		if (isTimed && nowTimed)
		{
			// The countdown runs only after the object has been seen: with timeToLive 3, the
			// object is removed on the third refresh after it is revealed.
			timeToLive--;
			timerLeft.text = timeToLive.ToString();
			if (timeToLive == 0)
			{
				Remove();
			}
		}
	}

	public virtual void Use()
	{
	}

    private void Update()
    {
        // createdBar is null until Activate builds it, so nothing is checked before then; once the
        // object is seen, isInvisible stays false and the checks stop.
        if (Time.time > lastCheck && isInvisible && createdBar != null)
        {
            if (!BattleManager.instance.fowScript.IsInFog(transform.position, 0.3f))
            {
                isInvisible = false;
                nowTimed = true;
                createdBar.SetActive(true);
            }
            lastCheck = Time.time + 1f;
        }
    }

    public virtual IEnumerator Activate()
	{
		yield return new WaitForSeconds(Random.Range(0.6f, 0.9f) + bonusDelay);
		currentCell = BattleManager.instance.GetCell(transform.position);
		BattleManager.instance.levelObjects.Add(this);
		// The index just added becomes the id stored in each marked cell's messageData.
		id = BattleManager.instance.levelObjects.IndexOf(this);
		if (isUnwalkable)
		{
			// Unwalkable objects block their cell instead of carrying a use message.
			currentCell.content = CellContent.Unwalkable;
        }
		else
		{
			BattleManager.instance.cellsGos[currentCell.x, currentCell.y].haveMessage = true;
			BattleManager.instance.cellsGos[currentCell.x, currentCell.y].message = "UseObject";
			BattleManager.instance.cellsGos[currentCell.x, currentCell.y].messageData = id;
		}
		if (activatedInRadius)
		{
			for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
			{
				for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
				{
					// A GetDistance below 2 covers the object's own cell and every cell at
					// distance 1.
					if (BattleManager.instance.GetDistance(BattleManager.instance.cells[i,j], currentCell) < 2)
					{
						BattleManager.instance.cellsGos[i,j].haveMessage = true;
						BattleManager.instance.cellsGos[i,j].message = "UseObject";
						BattleManager.instance.cellsGos[i,j].messageData = id;
					}
				}
			}
		}
		createdBar = NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.destroyableObjectHudPrefab);
		createdBar.GetComponent<UIFollowTarget>().target = transform;
		createdBar.transform.Find("icon").GetComponent<UISprite>().spriteName = icon;
		timerLeft = createdBar.transform.Find("timer").GetComponent<UILabel>();
		hudText = createdBar.GetComponent<HUDText>();
		if (isTimed)
		{
			timerLeft.text = timeToLive.ToString();
		}
		else
		{
			// Untimed objects show no number.
			timerLeft.text = string.Empty;
		}
	}
	
	public virtual void Remove()
	{
		// The slot is set to null instead of removed, so the indices other objects hold as ids do
		// not shift.
		BattleManager.instance.levelObjects[id] = null;
		if (activatedInRadius)
		{
			for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
			{
				for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
				{
					if (BattleManager.instance.GetDistance(BattleManager.instance.cells[i,j], currentCell) < 2)
					{
						// This clears the same area, distance below 2, that Activate marked.
						BattleManager.instance.cellsGos[i,j].haveMessage = false;
						BattleManager.instance.cellsGos[i,j].message = string.Empty;
						BattleManager.instance.cellsGos[i,j].messageData = 0;
					}
				}
			}
		}

        if (isUnwalkable)
        {
            currentCell.content = CellContent.Walkable;
        }
		Destroy(createdBar);
		if (disappearEffect)
		{
			// The disappear effect spawns half a unit above the object.
			Instantiate(disappearEffect, transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
