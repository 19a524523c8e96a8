/*
 * Runs a radar-style round: once LoadLevel starts it, each frame a value climbs toward a random
 * target and falls back at double speed, driving an indicator fill and the loop pitch. If the
 * climb reaches valueToShowGhost, a random level object is shown and scored, and CloseActiveGhost
 * hides it after ghostExistTime. Other scripts reach it through the static Instance set in Awake,
 * and SaveRecods hands the score over as currency.
 */
using UnityEngine;

//Game2DScript controls game logic
public class Game2DScript : MonoBehaviour
{
	public static Game2DScript	Instance;

	public Sprite[]				gameItems; //sprites

	public GameObject[] 		levels; //game levels

	public GameObject 			activeLevel; //active level

	public int 					levelIndex; //index of active level

	public UILabel				scoreLabel; //label of collected scores

	private int					score; //collected scores

	public UI2DSprite 			valueIndicatorSprite; //register indicator

	public AudioClip[] 			ghostSounds;

	public AudioClip 			radarSound;

	public int 					maxResultValue = 1000; //max value from random number generator

	public int					valueToShowGhost = 899; //target value

	public int 					valueGrowSpeed = 100;

	private float 				currentValue; //current random number

	public bool 				gameReady = true;

	public float				ghostExistTime = 2f; //time witch appeared ghost will be alive

	private float				currentGhostExistTime;

	private float				roundedValue;

	private bool 				ghostAppear;

	/// <summary>
	/// -1 means no target yet, so PingPong does nothing until LoadLevel draws one.
	/// </summary>
	private int 				newValue = -1;

	private bool 				isForward = true;

	private bool 				isStart;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
		if(isStart)
		{
			PingPong ();
			CloseActiveGhost ();
			UpdateScore ();
		}
	}

	void UpdateValueUI ()
	{
		valueIndicatorSprite.fillAmount = roundedValue;
	}

	void UpdateScore ()
	{
		scoreLabel.text = score.ToString();
	}

	/// <summary>
	/// With maxResultValue 1000 and speed 100, a target of 500 is reached in 5 seconds, then the
	/// value falls at 200 per second to 0 and a new target is drawn. Targets of 899 and up show a
	/// ghost instead.
	/// </summary>
	void PingPong ()
	{
		if(newValue!=-1)
		{
			if(isForward)
			{
				currentValue += valueGrowSpeed * Time.deltaTime;
				if(currentValue>=newValue)
				{
					isForward=false;
					currentValue = newValue;
				}
				if(currentValue>=valueToShowGhost)
				{
					isForward=false;
					ShowRandomGhost(Random.Range(0, levels.Length));
				}
			}
			else if(!isForward)
			{
				currentValue -= valueGrowSpeed * 2 * Time.deltaTime;
				if(currentValue<=0)
				{
					isForward=true;
					currentValue = 0;
                    newValue = GetResultValue();
				}
			}

			// While a ghost is up the value is pinned at the maximum, so the indicator stays full.
			if(ghostAppear)
			{
				currentValue = maxResultValue;
			}
			// Example: 470 / 1000 rounds to 0.5, giving fill 0.5 and pitch 2.
			roundedValue = (float)System.Math.Round(currentValue/maxResultValue,1);
			SoundPlayer.Instance.SetLoopPitch(1 + roundedValue*2);
			UpdateValueUI ();
		}
	}
    
    int GetResultValue()
    {
        return Random.Range(0, maxResultValue);
    }

	void CloseActiveGhost ()
	{
        if (!gameReady && ghostAppear)
        {
            currentGhostExistTime -= Time.deltaTime;
            if (currentGhostExistTime <= 0)
            {
                currentGhostExistTime = ghostExistTime;
                ghostAppear = false;
                gameReady = true;
                CloseLevel();
            }
        }
	}

	/// <summary>
	/// The parameter shadows the field, hence the this. prefix; score counts ghost appearances.
	/// </summary>
	public void ShowRandomGhost (int levelIndex)
	{
		this.levelIndex = levelIndex;
        activeLevel = levels [levelIndex];
        activeLevel.SetActive(true);


        score++;
		SoundPlayer.Instance.PlaySound(ghostSounds[Random.Range(0, ghostSounds.Length)]);
        ghostAppear = true;
        gameReady = false;
	}

	public void SaveRecods()
	{
		RewardedVideoController.Instance.AddCurrency(score);
	}

	public void LoadLevel (int levelIndex)
	{
		foreach(GameObject lev in levels)
		{
            // Here levelIndex picks from gameItems, and every level object gets that same sprite.
            lev.GetComponent<UI2DSprite>().sprite2D = gameItems[levelIndex];
        }
		newValue = GetResultValue();
		SoundPlayer.Instance.PlayLoopSound(radarSound);
        currentGhostExistTime = ghostExistTime;
        isStart = true;
    }

    public void CloseLevel ()
	{
        activeLevel.SetActive(false);
    }
}
