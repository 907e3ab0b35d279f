using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A bomb special whose blast depends on the special of the board gummy it is dropped on: bomb
/// gives shrapnel, super clear gives a 25 clear, a stripe gives a line of cloned bombs, and
/// anything else gives a plain 3x3.
/// </summary>
public class BombGummySuper : BaseGummySuper {

	//--- Object References ---//
	BoardManager_SM Owner;
	SuperGummyCharecter thisGummy;
	DoSuperGummyDragDropBoardState state; 
	DoTwoComboBoardState doTwoComboBoardState;

	public BaseSpecialsEffect bomb9ClearEffect;  // in prefab
	public BaseSpecialsEffect bomb9ClearSmallEffect; // for stripe
	public BaseSpecialsEffect bomb25ClearEffect;  // in prefab
	public BaseSpecialsEffect bombClonePoof;
	public ShrapnelObject shrapnelObject;
	
	bool isOnRadioactiveGummy;
	bool isOnVClearGummy;
	bool isOnHClearGummy;
	bool isOnAllMightyGummy;
	int shrapnelCount;
	
	//--- Sounds ---//
	[SoundGroup]
	public string fuseSG = "[None]";
	[SoundGroup]
	public string normalSG = "[None]";
	[SoundGroup]
	public string radioactiveSG = "[None]";
	[SoundGroup]
	public string stripeSG = "[None]";
	[SoundGroup]
	public string almightySG = "[None]";
	[SoundGroup]
	public string shrapnelHitSG = "[None]";

	//--- Timings ---//
	public float shrapnelTime = 0.2f; 		// the time for tweening the shrapnels

	public int radioactiveConversionNumber = 3;
	
	//--- Variable ---//
	List <SuperGummyCharecter> bombLineGummies = new List<SuperGummyCharecter>(); // for more than one bomb
	List <BoardNode> bombLineBoardNode = new List<BoardNode>(); // for more than one bomb
	public float lineSpawnDelay = 0.1f;  // spwan every 0.1 sec.
	
	//--- Scale & Timing ---//
	
	public float scaleUpRadioactiveSize = 2.8f;  // to highlight the sp. effect 
	public float scaleUpRadioactiveTime = 0.5f; 

	public float scaleUpAlmightySize = 4.8f;  // to highlight the sp. effect 
	public float scaleUpAlmightyTime = 0.5f;

	private static int SharedMultiExplosionSync=0;  // shared for ALL


	// Use this for initialization
	void Start () {
		thisGummy = GetComponent<SuperGummyCharecter>();
		// The bomb destroys itself when its character's special animation finishes, through
		// OnSuperAnimationComplete.
		thisGummy.OnSpecialAnimationCompleteEvent = this.OnSuperAnimationComplete;
		
		// The fuse sound runs from spawn until the slide ends or the object is destroyed.
		AudioManager.PlaySound(fuseSG);
	}
	
	void OnDestroy()
	{
		AudioManager.StopSound(fuseSG);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//---------------------------------------
	//--- Start Effect
	//---------------------------------------
	public override void StartSuper(BoardManager_SM owner, DoSuperGummyDragDropBoardState state)
	{
		// save off the references
		this.Owner = owner;
		this.state = state;
		
		// Added check owner incase the boardmanager has alreay been destoyed due to a level win.
		if (owner == null || state == null) {
			// With no owner or state, all flags are cleared and the method returns before the
			// slide tween, so SlideTweenComplete never runs for this bomb.
			isOnRadioactiveGummy = false;		// Bomb gummy
			isOnHClearGummy = false;			// Horizontal Stripe gummy
			isOnVClearGummy = false;			// Verticle Stripe Gummy
			isOnAllMightyGummy = false;
			return;
		}
			
		// cache off the doTwo Combo script for later
		if (doTwoComboBoardState == null)
		{
			// Cached for the 25 clear in DoBombKills.
			doTwoComboBoardState = Owner.GetComponent<DoTwoComboBoardState>(); 
		}

		// All four flags test the same GummySpecial value, so at most one of them is true.
		isOnRadioactiveGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR;		// Bomb gummy
		isOnHClearGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR;			// Horizontal Stripe gummy
		isOnVClearGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR;			// Verticle Stripe Gummy
		isOnAllMightyGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR;

		// track game center achievement
		if (isOnRadioactiveGummy || isOnHClearGummy || isOnVClearGummy || isOnAllMightyGummy)
		{
			AchievementManager.instance.Track(AchievementManager.EventNameEnum.SUPER_COMBO, 1);
		}		
		
		// scale it to the board node scale
		thisGummy.Scale(Owner.SuperGummyScale);
		
		// Moves to the node's x and y but keeps the bomb's own z, so it stays on its depth layer.
		Vector3 targetPos= new Vector3(state.SuperGummyManager.selectedBoardNode.transform.position.x,state.SuperGummyManager.selectedBoardNode.transform.position.y,transform.position.z);
		
		// slide the super gummy to the spawn node
		Go.to(transform, 0.1f, new GoTweenConfig().position(targetPos, false).onComplete(this.SlideTweenComplete));
		
	}	
	
	public override void ExecuteSuper()
	{
		
	}
	public override void EndeSuper()
	{
		
	}
	
	public void SlideTweenComplete(AbstractGoTween tween)
	{
		AudioManager.StopSound(fuseSG);		
		
		// The stripe branch does not call Special here. LateLineSpecial calls Special on this bomb
		// and all its clones once the line is built.
		if(isOnAllMightyGummy)
		{
			AudioManager.PlaySound(almightySG);
			// enhance the size
			SlowScale(Owner.SuperGummyScale*scaleUpAlmightySize, scaleUpAlmightyTime);
			thisGummy.Special();
		}
		else if (isOnRadioactiveGummy)
		{
			AudioManager.PlaySound(radioactiveSG);
			// enhance the size
			SlowScale(Owner.SuperGummyScale*scaleUpRadioactiveSize, scaleUpRadioactiveTime);
			thisGummy.Special();
		}
		else if (isOnVClearGummy || isOnHClearGummy)
		{
			AudioManager.PlaySound(stripeSG);
			DoLineKill(isOnHClearGummy);
		}
		else
		{
			AudioManager.PlaySound(normalSG);
			thisGummy.Special();
		}
	}
	
	
	// scale the transfrom and childrents' scale gradually
	public void SlowScale(float scale, float time)
	{
		// set it to a smnaller size first.
		thisGummy.transform.localScale = new Vector3(scale, scale, scale);
		
		// set the children particle sytems to a size first.
		foreach (ParticleSystemRef p in thisGummy.ParticleSystems) {
			p.Scale(scale);
		}
		// tween the scaling
		Go.to(thisGummy.transform, time, new GoTweenConfig().scale(scale, false));
	}
	
	/// <summary>
	/// An empty cell gives a null gummy, which is skipped. This lets callers pass neighbours
	/// without checking them.
	/// </summary>
	private void RemoveGummyInRemoveState(BaseGummyCharecter g, float timeLaps=0)
	{
		if(g == null)
		{
			return;
		}
		Owner.AddGummyToRemoveList(g, timeLaps);
	}
	
	private void OnSuperAnimationComplete(BaseGummyCharecter g) 
	{
		Destroy(gameObject);
	}
	//====================================================
	//--- Delegates ---//
	
	//-----------------------------------
	// Do the special
	//-----------------------------------
	private void DoBombKills()
	{
		// Added check owner incase the boardmanager has alreay been destoyed due to a level win.
		if (Owner == null || state == null)
			return;
		
		// if we have a 9 kill
		if (isOnRadioactiveGummy)  // 9 kills , not move if clicked
		{
			// spawn a good sized particle system
			if (this.bomb9ClearEffect != null)
			{
				ParticleSystemsEffect NewEffect  = (ParticleSystemsEffect)Instantiate(this.bomb9ClearEffect);
				NewEffect.transform.parent = null;  // remove the parenting
				NewEffect.transform.position = bomb9ClearEffect.transform.position;
				NewEffect.PlayAndDestory();
			}	
			// Plain 3x3 clear plus shrapnel on random gummies.
			DoShrapnelKill();				
		}
		//  if we have a 25 kill
		else if(isOnAllMightyGummy) // 25 kills 
		{
			if (this.bomb25ClearEffect != null)
			{
				ParticleSystemsEffect NewEffect  = (ParticleSystemsEffect)Instantiate(this.bomb25ClearEffect);
				NewEffect.transform.parent = null;  // remove the parenting
				NewEffect.transform.position = bomb9ClearEffect.transform.position;
				NewEffect.PlayAndDestory();
			}		
			
			// The 25 clear is done by DoTwoComboBoardState around the selected node.
			doTwoComboBoardState.DoubleBlockClear(state.SuperGummyManager.selectedBoardNode);
		}
		// if we have a line kill
		else if ((isOnHClearGummy || isOnVClearGummy)) // 3 blue (Normal on blue) kills
		{
			// spawn the particle system 
			foreach(BoardNode n in bombLineBoardNode)
			{
				// bombLineBoardNode holds the selected node first, then every node in its row or
				// column. Each one gets its own 3x3 clear.
				if (this.bomb9ClearSmallEffect != null)
				{
					ParticleSystemsEffect NewEffect  = (ParticleSystemsEffect)Instantiate(this.bomb9ClearSmallEffect);
					NewEffect.transform.parent = null;  // remove the parenting
					NewEffect.transform.position = new Vector3(n.transform.position.x,n.transform.position.y,this.bomb9ClearSmallEffect.transform.position.z);
					NewEffect.PlayAndDestory();
				}	
				
				Do3x3Kills(n);
			}			
		}
		else	// 9 kills normally when clicked
		{
			// spawn the particle system 
			if (this.bomb9ClearEffect != null)
			{
				ParticleSystemsEffect NewEffect  = (ParticleSystemsEffect)Instantiate(this.bomb9ClearEffect);
				NewEffect.transform.parent = null;  // remove the parenting
				NewEffect.transform.position = bomb9ClearEffect.transform.position;
				NewEffect.PlayAndDestory();
			}						
			Do3x3Kills(state.SuperGummyManager.selectedBoardNode);
		}
		
		if(state!= null)
		{
			// The selection is cleared before the state change below.
			state.SuperGummyManager.ClearSelection(false);
		}
		
		//--- Change to next state ---//
		if(Owner!=null && !(isOnRadioactiveGummy) ) // only change it after the 3x3 bomb that resulting in a few 3X3 bomb!!
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
	}
	
	/// <summary>
	/// Marks up to nine gummies: the row above, the node's own row and the row below, each with its
	/// left and right neighbours. Missing links shrink the area. For example, a corner node marks 4
	/// and an edge node marks 6.
	/// </summary>
	private void Do3x3Kills(BoardNode startNode)
	{
		BoardNode targetNode = startNode;
		BoardNode tempNode = targetNode;
		
		if(tempNode.TopLink!=null)
		{
			// get the top 3
			tempNode = tempNode.TopLink;
			
			// mark it
			RemoveGummyInRemoveState(tempNode.CurrentGummy);
			if(tempNode.LeftLink!=null)
			{
				// mark it
				RemoveGummyInRemoveState(tempNode.LeftLink.CurrentGummy);							
			}
			if(tempNode.RightLink!=null)
			{
				// mark it
				RemoveGummyInRemoveState(tempNode.RightLink.CurrentGummy);							
			}
		}
		
		// get middle 3
		tempNode = targetNode;
		
		// mark it
		RemoveGummyInRemoveState(tempNode.CurrentGummy);
		if(tempNode.LeftLink!=null)
		{
			// mark it
			RemoveGummyInRemoveState(tempNode.LeftLink.CurrentGummy);							
		}
		if(tempNode.RightLink!=null)
		{
			// mark it
			RemoveGummyInRemoveState(tempNode.RightLink.CurrentGummy);							
		}	
		
		
		// get the bottom
		if(tempNode.BottomLink!=null)
		{
			// tempNode was reset to the centre node, so this is the row below the centre.
			tempNode = tempNode.BottomLink;
			
			// mark it
			RemoveGummyInRemoveState(tempNode.CurrentGummy);
			if(tempNode.LeftLink!=null)
			{
				// mark it
				RemoveGummyInRemoveState(tempNode.LeftLink.CurrentGummy);							
			}
			if(tempNode.RightLink!=null)
			{
				// mark it
				RemoveGummyInRemoveState(tempNode.RightLink.CurrentGummy);							
			}
		}			
	}

	private void RemoveGummy(BaseGummyCharecter g)
	{
		if(g == null)
		{
			return;
		}
		Owner.AddGummyToRemoveList(g);
	}
	
	/// <summary>
	/// The 3x3 clear runs first so its gummies are already in RemoveGummiesList and the random
	/// picks skip them.
	/// </summary>
	private void DoShrapnelKill()
	{
		// the 3x3 center gummy
		Do3x3Kills(state.SuperGummyManager.selectedBoardNode);
		
		// Find some random gummies using the clones alreay created
		List<BoardNode> tempNodes = new List<BoardNode>();
		System.Random rnd = new System.Random();
		// Caps the attempts at 100 so a board with few plain, unmarked gummies cannot loop
		// forever. In that case fewer than radioactiveConversionNumber gummies are converted.
		int max = 100;
		for (int i= 0; tempNodes.Count < radioactiveConversionNumber && i < max; i++)
		{
			int rIndex = rnd.Next(Owner.BoardNodes.Length);
			if ( Owner.BoardNodes[rIndex].CurrentGummy != null && 
				 Owner.RemoveGummiesList.FindIndex(r => r.Gummy == Owner.BoardNodes[rIndex].CurrentGummy) == -1 && !tempNodes.Contains(Owner.BoardNodes[rIndex]) &&
				 Owner.BoardNodes[rIndex].CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE && !Owner.BoardNodes[rIndex].CurrentGummy.IsItem())  // so to make sure a gummy can only be affeted by shrapnel once
			{
				tempNodes.Add(Owner.BoardNodes[rIndex]);
			}
		}
		
		foreach (BoardNode bn in tempNodes)
		{
			// Each shrapnel starts at the bomb's position with a random spin around z.
			ShrapnelObject particleEffect = (ShrapnelObject)Instantiate(this.shrapnelObject,transform.position,Quaternion.Euler(0, 0, Random.Range(0, 360)));
			particleEffect.gameObject.SetActive(true);				
			particleEffect.Convert(this.Owner, bn, shrapnelTime);
			AudioManager.PlaySound(shrapnelHitSG);			
				
			// explosion particle sys
			if (this.bomb9ClearSmallEffect != null)
			{
				ParticleSystemsEffect NewEffect  = (ParticleSystemsEffect)Instantiate(this.bomb9ClearSmallEffect);
				NewEffect.transform.parent = null;  // remove the parenting
				NewEffect.transform.position = new Vector3(bn.transform.position.x,bn.transform.position.y,this.bomb9ClearSmallEffect.transform.position.z);
				NewEffect.PlayAndDestory();
			}	
		}
	}
	
	
	//-- Jump between targets --//
	private void DoLineKill(bool Horizontal)  // if false , is vertial
	{
		// Builds the line list: the selected node first, then outward in both directions until a
		// link is null.
		BoardNode tempNode = state.SuperGummyManager.selectedBoardNode;
		BoardNode targetNode = tempNode;
		bombLineBoardNode.Clear();
		bombLineGummies.Clear();
		
		// addd myself to the bomb vector
		bombLineGummies.Add(thisGummy);
		bombLineBoardNode.Add(tempNode);
		
		
		
		// is horiozental?
		if(Horizontal)
		{
			if(tempNode == null)
				return;
			
			// go left
			targetNode = tempNode.LeftLink;
			
			// keep adding
			while(targetNode!=null)
			{
				bombLineBoardNode.Add(targetNode);
				// go to next
				targetNode = targetNode.LeftLink;
			}			
			
			// go Right
			targetNode = tempNode.RightLink;
			// keep adding
			while(targetNode!=null)
			{
				bombLineBoardNode.Add(targetNode);
				// go to next
				targetNode = targetNode.RightLink;
			}			
		}
		// is vertical
		else
		{	
			if(tempNode == null)
				return;

			// go up
			targetNode = tempNode.TopLink;

			// keep adding
			while(targetNode!=null)
			{
				bombLineBoardNode.Add(targetNode);
				// go to next
				targetNode = targetNode.TopLink;
			}			
			
			// go Down
			targetNode = tempNode.BottomLink;
			// keep adding
			while(targetNode!=null)
			{
				bombLineBoardNode.Add(targetNode);
				// go to next
				targetNode = targetNode.BottomLink;
			}	
			
		}
		
		StartCoroutine(LateLineSpecial());	
		
	}
	
	IEnumerator LateLineSpecial()
	{
		foreach (BoardNode B in bombLineBoardNode)
		{
			// The selected node already holds this bomb, so no clone is made there. For example, a
			// row of 8 makes 7 clones, one every lineSpawnDelay: 0.7 s, then 0.1 s more before the
			// blast.
			if (B != state.SuperGummyManager.selectedBoardNode)  // not for the selected node
			{ 
				yield return new WaitForSeconds(lineSpawnDelay);
				// Cloning this.gameObject copies this component too. Each clone's Start plays the
				// fuse sound and hooks its own destroy to its special animation.
				GameObject newBombGO = (GameObject)Instantiate(this.gameObject,new Vector3(B.transform.position.x,B.transform.position.y,this.transform.position.z),Quaternion.identity);
				
				SuperGummyCharecter newBomb = newBombGO.GetComponent<SuperGummyCharecter>();
				newBomb.Scale(Owner.SuperGummyScale);
				bombLineGummies.Add(newBomb);
					
				if (this.bombClonePoof != null)
				{
					ParticleSystemsEffect NewEffect  = (ParticleSystemsEffect)Instantiate(this.bombClonePoof);
					NewEffect.transform.parent = null;  // remove the parenting
					NewEffect.transform.position =  new Vector3(B.transform.position.x,B.transform.position.y,this.bombClonePoof.transform.position.z);
					NewEffect.PlayAndDestory();
				}
			}		
		}		
		yield return new WaitForSeconds(lineSpawnDelay);	
		// Special fires on every bomb together, only after the last clone has spawned.
		foreach (SuperGummyCharecter S in bombLineGummies)
		{
			S.Special();
		}
	}
	
}
