/*
 * Builds an endless level by placing pieces at ever lower Y below the player's rig. Start loads
 * the prefab sets and fills the first view of obstacles and background tiles. Each frame, Update
 * refreshes the rig and adds at most one obstacle and one background tile when the rig comes
 * within range of the lowest piece, removing the oldest piece once it is far enough above the rig.
 * Each new obstacle is followed by a coin row or a bonus, and the obstacle and coin tiers grow
 * with depth through chanceArray. After the player dies, one finish room replaces the obstacles.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class LevelGenerator : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public UnityEngine.GameObject player;
	[System.NonSerialized]
	public Player playerScript;
	[System.NonSerialized]
	public UnityEngine.Transform metarig;
	public UnityEngine.GameObject[] obstacles;
	public UnityEngine.GameObject[] backgrounds;
	public UnityEngine.GameObject[] coinsArray;
	public UnityEngine.GameObject[] bonusArray;
	[System.NonSerialized]
	public System.Collections.Generic.List<UnityEngine.GameObject> loadedObjects = new System.Collections.Generic.List<UnityEngine.GameObject>();
	[System.NonSerialized]
	public System.Collections.Generic.List<UnityEngine.GameObject> loadedBackgrounds = new System.Collections.Generic.List<UnityEngine.GameObject>();
	[System.NonSerialized]
	public System.Collections.Generic.List<UnityEngine.GameObject> loadedBonuses = new System.Collections.Generic.List<UnityEngine.GameObject>();
	[System.NonSerialized]
	public UnityEngine.GameObject finishRoom;
	public float generationOffset = 5;
	/// <summary>
	/// Y where the next obstacle begins: the bottom of the lowest obstacle, before generationOffset
	/// is subtracted as a gap.
	/// </summary>
	[System.NonSerialized]
	public float lastPositionY;
	/// <summary>
	/// Y of the next background tile; tiles are placed 28 units apart going down.
	/// </summary>
	[System.NonSerialized]
	public float lastBackgroundPosition;
	[System.NonSerialized]
	public float lastCoinPositionX;
	[System.NonSerialized]
	public float coinXpos;
	/// <summary>
	/// Radius of the sphere used to test whether a coin or bonus lane is blocked.
	/// </summary>
	[System.NonSerialized]
	public float collisionRadius = 0.6f;
	public float viewDistance = 100;
	/// <summary>
	/// Y of the lowest coin or of the bonus placed last, starting at 0; a new group needs startY at
	/// least 35 below it.
	/// </summary>
	[System.NonSerialized]
	public float lastBonusGenerationPos;
	[System.NonSerialized]
	public int obstacleType;
	[System.NonSerialized]
	public int difficultyChangeDistance = 100;
	[System.NonSerialized]
	public string[] obstacleFolders;
	[System.NonSerialized]
	public bool playerIsDead;
	[System.NonSerialized]
	public bool StopGeneration;
	[System.NonSerialized]
	public int coins;
	public float totalWay = 10000;
	[System.NonSerialized]
	public float difficultyStep = 70;
	/// <summary>
	/// Upper percentage bound for each difficulty folder; a roll below chanceArray[i] picks folder
	/// i, checked from the easiest.
	/// </summary>
	[System.NonSerialized]
	public float[] chanceArray;
	public virtual void  Start()
	{
		this.obstacleFolders = new string[]{ "Simple", "Medium", "Hard" };
		this.chanceArray = new float[this.obstacleFolders.Length];
		// 100 / Length is integer division, so three folders give 33 rather than 33.3, and
		// chanceArray becomes 33, 66, 99.
		this.difficultyStep = 100 / this.obstacleFolders.Length;
		int i;
		for (i = 0; i < this.chanceArray.Length; i += 1)
		{
			this.chanceArray[i] = this.difficultyStep + this.difficultyStep * i;
		}
		this.player = UnityEngine.GameObject.Find("Player");
		this.playerScript = (Player)this.player.GetComponent("Player");
		this.metarig = this.playerScript.root;
		// Starts with the folder at obstacleType, which is 0 (Simple) unless set before Start;
		// GenerateOneObstacle later reloads a set for each tier.
		this.obstacles = UnityEngine.Resources.LoadAll<UnityEngine.GameObject>("Prefabs/Obstacles/" + this.obstacleFolders[this.obstacleType]);
		this.backgrounds = UnityEngine.Resources.LoadAll<UnityEngine.GameObject>("Prefabs/Backs");
		this.coinsArray = UnityEngine.Resources.LoadAll<UnityEngine.GameObject>("Prefabs/Coins");
		this.bonusArray = UnityEngine.Resources.LoadAll<UnityEngine.GameObject>("Prefabs/Bonus");
		this.finishRoom = UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Obstacles/FinishRoom");
		// FirstGeneration reads metarig, so it must run after the Player lookup above.
		this.FirstGeneration();
		this.FirstBackgroundGeneration();
	}
	public virtual void  Update()
	{
		this.metarig = this.playerScript.root;
		this.CheckIfNeedGeneration();
		this.CheckIfNeedBackGeneration();
	}
	public virtual void  FirstGeneration()
	{
		// Stacks obstacles until the lowest lies viewDistance below the rig. Example: with
		// lastPositionY 0 and generationOffset 5, an obstacle 20 high goes to -5 and moves
		// lastPositionY to -25; with the rig at 0 and viewDistance 100, this repeats until
		// lastPositionY is -100 or lower.
		while (this.metarig.position.y < this.lastPositionY + this.viewDistance)
		{
			UnityEngine.GameObject prefab = this.obstacles[UnityEngine.Random.Range(0, this.obstacles.Length)];
			UnityEngine.Vector3 position = new UnityEngine.Vector3(0, this.lastPositionY - this.generationOffset, this.metarig.position.z);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab, position, new UnityEngine.Quaternion(0, 0, 0, 0));
			this.loadedObjects.Add(obj);
			this.lastPositionY = position.y - obj.collider.bounds.size.y;
		}
	}
	public virtual void  CheckIfNeedGeneration()
	{
		float roll;
		// Runs GenerateFinishRoom only once after death, because that method sets StopGeneration.
		if (this.playerIsDead && !this.StopGeneration)
		{
			this.GenerateFinishRoom();
		}else
		{
			if (!(this.metarig.position.y >= this.lastPositionY + this.viewDistance) && !this.StopGeneration)
			{
				this.GenerateOneObstacle();
				// Integer Range excludes 100, so roll is 0 to 99: 0-79 gives coins (80 in 100) and
				// 80-99 gives a bonus.
				roll = UnityEngine.Random.Range(0, 100);
				if (!(roll >= 80))
				{
					this.GenerateCoins();
				}else
				{
					this.GenerateBonus();
				}
				// Removes the oldest obstacle once its Y is more than its own height above the
				// rig, at most one per frame.
				if (!(this.loadedObjects[0].transform.position.y <= this.metarig.position.y + this.loadedObjects[0].collider.bounds.size.y))
				{
					UnityEngine.Object.Destroy(this.loadedObjects[0]);
					this.loadedObjects.RemoveAt(0);
				}
			}
		}
	}
	public virtual void  GenerateOneObstacle()
	{
		// Depth as a percentage of totalWay, with the roll uniform between 0 and that value, so
		// deeper play allows harder tiers without forcing them. Example: rig at -5000 with
		// totalWay 10000 gives progress 50; a roll of 40 fails 33 and passes 66, loading Medium.
		// Above Y 0, progress is negative and the clamp makes the roll 0.
		float progress = - this.metarig.position.y / this.totalWay * 100;
		float roll = UnityEngine.Random.Range(0f, progress);
		roll = UnityEngine.Mathf.Clamp(roll, 0, 99);
		int i;
		// A roll of 99 matches no threshold, and the set loaded before is kept.
		for (i = 0; i < this.chanceArray.Length; i += 1)
		{
			if (!(roll >= this.chanceArray[i]))
			{
				this.obstacles = UnityEngine.Resources.LoadAll<UnityEngine.GameObject>("Prefabs/Obstacles/" + this.obstacleFolders[i]);
				break;
			}
		}
		UnityEngine.GameObject prefab = this.obstacles[UnityEngine.Random.Range(0, this.obstacles.Length)];
		UnityEngine.Vector3 position = new UnityEngine.Vector3(0, this.lastPositionY - this.generationOffset, this.metarig.position.z);
		UnityEngine.GameObject obstacle = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab, position, new UnityEngine.Quaternion(0, 0, 0, 0));
		// Values 51-99 mirror the obstacle on X, 49 times in 100.
		int flipRoll = UnityEngine.Random.Range(0, 100);
		if (flipRoll > 50)
		{
			UnityEngine.Vector3 scale = obstacle.transform.localScale;
			scale.x = scale.x * -1;
			obstacle.transform.localScale = scale;
		}
		this.loadedObjects.Add(obstacle);
		this.lastPositionY = position.y - obstacle.collider.bounds.size.y;
	}
	public virtual void  FirstBackgroundGeneration()
	{
		// Adds tiles until the lowest is four viewDistances (400 by default) below the rig.
		while (this.metarig.position.y - this.viewDistance * 4 < this.lastBackgroundPosition)
		{
			UnityEngine.GameObject prefab = this.backgrounds[UnityEngine.Random.Range(0, this.backgrounds.Length)];
			UnityEngine.Vector3 position = new UnityEngine.Vector3(0, this.lastBackgroundPosition, 0);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab, position, new UnityEngine.Quaternion(0, 0, 0, 0));
			this.loadedBackgrounds.Add(obj);
			this.lastBackgroundPosition = position.y - 28;
		}
	}
	public virtual void  CheckIfNeedBackGeneration()
	{
		if (!(this.metarig.position.y - this.viewDistance * 4 >= this.lastBackgroundPosition))
		{
			this.GenerateOneBack();
			// Removes the oldest tile once it is more than 10 units above the rig, one per frame.
			if (!(this.loadedBackgrounds[0].transform.position.y <= this.metarig.position.y + 10))
			{
				UnityEngine.Object.Destroy(this.loadedBackgrounds[0]);
				this.loadedBackgrounds.RemoveAt(0);
			}
		}
	}
	public virtual void  GenerateOneBack()
	{
		UnityEngine.GameObject prefab = this.backgrounds[UnityEngine.Random.Range(0, this.backgrounds.Length)];
		UnityEngine.Vector3 position = new UnityEngine.Vector3(0, this.lastBackgroundPosition, 0);
		UnityEngine.GameObject background = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab, position, new UnityEngine.Quaternion(0, 0, 0, 0));
		this.loadedBackgrounds.Add(background);
		this.lastBackgroundPosition = position.y - 28;
	}
	public virtual void  GenerateCoins()
	{
		// Coin rows and bonuses start a third of viewDistance below the rig.
		float startY = this.metarig.position.y - this.viewDistance / 3;
		this.lastCoinPositionX = this.playerScript.trackXpositions[UnityEngine.Random.Range(0, this.playerScript.trackXpositions.Length)];
		// Skips the row unless the last group lies at least 35 above startY, which keeps a
		// vertical gap between groups; lastCoinPositionX has already been rerolled either way.
		if (!(this.lastBonusGenerationPos - startY >= 35))
		{
			return;
		}
		// Gives 2 to 14 coins, because the integer upper bound is excluded.
		int coinCount = UnityEngine.Random.Range(2, 15);
		int coinIndex = 0;
		// Same depth roll as for obstacles, but it picks an index into coinsArray; index 0 stays
		// when no threshold matches.
		float progress = - this.metarig.position.y / this.totalWay * 100;
		float roll = UnityEngine.Random.Range(0f, progress);
		roll = UnityEngine.Mathf.Clamp(roll, 0, 99);
		int i;
		for (i = 0; i < this.coinsArray.Length; i += 1)
		{
			if (!(roll >= this.chanceArray[i]))
			{
				coinIndex = i;
				break;
			}
		}
		UnityEngine.GameObject coinPrefab = this.coinsArray[coinIndex];
		float coinY = 0;
		int j;
		// Coins and bonuses share loadedBonuses, so a new row first destroys the previous row or
		// bonus.
		for (j = 0; j < this.loadedBonuses.Count; j += 1)
		{
			UnityEngine.Object.Destroy(this.loadedBonuses[j]);
		}
		this.loadedBonuses.Clear();
		int k;
		UnityEngine.Vector3 position;
		UnityEngine.GameObject coinObject;
		UnityEngine.Transform coin;
		for (k = 0; k < coinCount; k += 1)
		{
			// Coins go 2 units apart downward: 14 coins from startY -50 end at -76, which becomes
			// lastBonusGenerationPos.
			coinY = startY - 2 * k;
			// Stays in the current lane while it is free; otherwise FindNewPosition moves to the
			// first free lane and lastCoinPositionX follows it, and if no lane is free coinXpos
			// keeps its last value.
			if (this.PositionIsFree(this.lastCoinPositionX, coinY))
			{
				this.coinXpos = this.lastCoinPositionX;
			}else
			{
				this.FindNewPosition(coinY);
			}
			position = new UnityEngine.Vector3(this.coinXpos, coinY, this.metarig.position.z);
			coinObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(coinPrefab, position, new UnityEngine.Quaternion(0, 0, 0, 0));
			coin = coinObject.transform.FindChild("Coin");
			// A random speed from 0.8 to 1.3 keeps the coins in a row from spinning in step.
			coin.animation["Rotation"].speed = UnityEngine.Random.Range(0.8f, 1.3f);
			this.loadedBonuses.Add(coinObject);
		}
		this.lastBonusGenerationPos = coinY;
	}
	public virtual void  GenerateBonus()
	{
		float startY = this.metarig.position.y - this.viewDistance / 3;
		this.lastCoinPositionX = this.playerScript.trackXpositions[UnityEngine.Random.Range(0, this.playerScript.trackXpositions.Length)];
		if (!(this.lastBonusGenerationPos - startY >= 35))
		{
			return;
		}
		UnityEngine.GameObject prefab = this.bonusArray[UnityEngine.Random.Range(0, this.bonusArray.Length)];
		int i;
		for (i = 0; i < this.loadedBonuses.Count; i += 1)
		{
			UnityEngine.Object.Destroy(this.loadedBonuses[i]);
		}
		this.loadedBonuses.Clear();
		// Takes the first free lane in trackXpositions order; if none is free, the earlier
		// coinXpos is used.
		this.FindNewPosition(startY);
		UnityEngine.Vector3 position = new UnityEngine.Vector3(this.coinXpos, startY, this.metarig.position.z);
		UnityEngine.GameObject bonus = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab, position, new UnityEngine.Quaternion(0, 0, 0, 0));
		this.loadedBonuses.Add(bonus);
		this.lastBonusGenerationPos = startY;
	}
	public virtual bool PositionIsFree(float x, float y)
	{
		// Free means no collider overlaps a sphere of collisionRadius at that point.
		return !UnityEngine.Physics.CheckSphere(new UnityEngine.Vector3(x, y, this.metarig.position.z), this.collisionRadius);
	}
	public virtual void  FindNewPosition(float atY)
	{
		int i;
		// Stops at the first free lane and leaves coinXpos and lastCoinPositionX unchanged when
		// every lane is blocked.
		for (i = 0; i < this.playerScript.trackXpositions.Length; i += 1)
		{
			if (!UnityEngine.Physics.CheckSphere(new UnityEngine.Vector3(this.playerScript.trackXpositions[i], atY, this.player.transform.position.z), this.collisionRadius))
			{
				this.coinXpos = this.playerScript.trackXpositions[i];
				this.lastCoinPositionX = this.coinXpos;
				break;
			}
		}
	}
	public virtual void  GenerateFinishRoom()
	{
		int i;
		// Destroys every loaded obstacle, then places the finish room 40 units below the rig;
		// StopGeneration then halts new obstacles, coins and bonuses, while background tiles
		// continue.
		for (i = 0; i < this.loadedObjects.Count; i += 1)
		{
			UnityEngine.Object.Destroy(this.loadedObjects[i]);
		}
		UnityEngine.Object.Instantiate(this.finishRoom, new UnityEngine.Vector3(0, this.metarig.position.y - 40, 0), new UnityEngine.Quaternion(0, 0, 0, 0));
		this.StopGeneration = true;
	}
}
