/// <summary>
/// Turns a Character's equipment and appearance values into which child models of a character rig
/// are visible and which skin material they use. Each ActivateSkin overload reads armor, helmet and
/// weapon model numbers (−1 when nothing is equipped), wraps clothing and head indexes into range
/// for the body type, then calls DeactivateAll and switches on at most one model from each relevant
/// array. Body types 0, 1 and 2 pick from the male, woman and alien clothes and head arrays, while
/// body type 3 shows only cyborgBody. DeactivateAll never touches helmets, so they keep their state
/// until the helmet loop in ActivateSkin sets them.
/// </summary>
public class CharacterModelRandomization : UnityEngine.MonoBehaviour {

	/// <summary>
	/// Indexed by armor model number; the loop enables the entry whose index equals the model, so
	/// −1 or an out-of-range model shows no armor.
	/// </summary>
	public UnityEngine.GameObject[]  armorsGos;
	/// <summary>
	/// Indexed by weapon model and shown the same way as armor.
	/// </summary>
	public UnityEngine.GameObject[]  weaponsGos;
	/// <summary>
	/// Indexed by character.glasses; hidden for body type 3 and, in the one-argument overload,
	/// under helmet model 1.
	/// </summary>
	public UnityEngine.GameObject[]  headWear;
	/// <summary>
	/// clothes, womanClothes and alienClothes serve body types 0, 1 and 2; the character's clothes
	/// value is wrapped into the matching array's length, and the chosen entry gets the skin
	/// material.
	/// </summary>
	public UnityEngine.GameObject[]  clothes;
	public UnityEngine.GameObject[]  womanClothes;
	public UnityEngine.GameObject[]  alienClothes;
	/// <summary>
	/// heads, womanHeads and alienHeads follow the same body types, but only woman and alien head
	/// values are wrapped, so for body type 0 headVariation must already be a valid index into
	/// heads.
	/// </summary>
	public UnityEngine.GameObject[]  heads;
	public UnityEngine.GameObject[]  womanHeads;
	public UnityEngine.GameObject[]  alienHeads;
	/// <summary>
	/// Indexed by helmet model. Entry 0 is moved and scaled by body type, entries 2 and 3 may stay
	/// hidden even when chosen, and choosing helmet 3 needs at least four entries.
	/// </summary>
	public UnityEngine.GameObject[]  helmetsGos;
	/// <summary>
	/// Indexed by skinColor without wrapping, so skinColor must be a valid index; applied to the
	/// visible clothes, head and exo suit.
	/// </summary>
	public UnityEngine.Material[]    skinsMaterials;

	/// <summary>
	/// Only model shown for body type 3; null-checked, so it may be left unassigned.
	/// </summary>
	public UnityEngine.GameObject    cyborgBody;
	/// <summary>
	/// Shown when armor model is 5; the male suit serves every body type except 1. If null, the
	/// clothes simply stay visible.
	/// </summary>
	public UnityEngine.GameObject    exoSuitMale;
	public UnityEngine.GameObject    exoSuitFemale;

	#region Init
	/// <summary>
	/// Empty; the character is only dressed when ActivateSkin is called.
	/// </summary>
	private void Start() {
	}
	#endregion

	#region ActivateSkin
	/// <summary>
	/// Shows the character with the weapon model taken from Character.weaponsData[mainWeaponId] instead of
	/// the equipped main weapon. A negative mainWeaponId shows no weapon. Unlike the other overload, helmet
	/// sizing here runs after activation, and glasses are not hidden under helmet 1.
	/// </summary>
	public void ActivateSkin(Character character, int mainWeaponId ) {

		// A negative item id means nothing is equipped; −1 then matches no index in armorsGos, so
		// every armor stays off.
		int currentArmor = 0;
		if (character.armorItem.id >= 0) {
			currentArmor = character.armorItem.model;
		} else {
			currentArmor=-1; //unarmor
		}

		int currentHelmet = 0;
		if (character.helmetItem.id >= 0) {
			currentHelmet = character.helmetItem.model;
		} else {
			currentHelmet=-1; //unarmor
		}

		// mainWeaponId indexes the static Character.weaponsData table and the shown weapon is that
		// entry's model; if entry 3 had model 7, weaponsGos[7] would be lit.
		int currentWeapon = 0;
		if( mainWeaponId >= 0 ){
			currentWeapon = Character.weaponsData[ mainWeaponId ].model;
		}else {
			currentWeapon = -1; //unarmor
		}

		int bodyType =   character.bodyType;
		int clothesTypes = character.clothes;
		int headTypes =  character.headVariation;
		int skinType   = character.skinColor;
		int currentGlasses = character.glasses;
		// Mathf.Repeat wraps into [0, length): with 5 clothes, value 7 becomes 2 and −1 becomes 4.
		// Body type 3 wraps nothing since it uses no clothes or heads.
		switch (bodyType) {
			case 0:
				clothesTypes = (int)UnityEngine.Mathf.Repeat (clothesTypes, clothes.Length);
				break;
			case 1:
				clothesTypes = (int)UnityEngine.Mathf.Repeat (clothesTypes, womanClothes.Length);
				headTypes = (int)UnityEngine.Mathf.Repeat (headTypes, womanHeads.Length);
				break;
			case 2:
				clothesTypes = (int)UnityEngine.Mathf.Repeat (clothesTypes, alienClothes.Length);
				headTypes = (int)UnityEngine.Mathf.Repeat (headTypes, alienHeads.Length);
				break;
		}

		// Clears everything except helmets, so only the loops below decide what ends up visible.
		DeactivateAll();

		//Armors
		for( int i=0; i<armorsGos.Length; i++){
			armorsGos[i].SetActive( i == currentArmor );
		}
		// Armor model 5 additionally shows an exo suit with the skin material; body type 1 uses
		// the female suit, all other body types the male one.
		if (currentArmor == 5) {
			if (bodyType == 1) {
				if (exoSuitFemale) {
					exoSuitFemale.SetActive (true);
					exoSuitFemale.GetComponent<UnityEngine.Renderer> ().material = skinsMaterials [skinType];
				}
			} else if (exoSuitMale) {
				exoSuitMale.SetActive (true);
				exoSuitMale.GetComponent<UnityEngine.Renderer> ().material = skinsMaterials [skinType];
			}
		}

		// Helmets
		for( int i=0; i<helmetsGos.Length; i++){
				// Helmets are set here first; the switch below then overrides position, scale and
				// visibility of a chosen helmet 0, 2 or 3.
				helmetsGos[i].SetActive( i == currentHelmet );
		}

		if (helmetsGos.Length > 0) {
			switch (currentHelmet) {
			case 0://прибавить фуражку (ковбойская шляпа)
				if (bodyType == 2) {//инопланетяне
					helmetsGos [0].transform.localScale = new UnityEngine.Vector3 (1.25f, 1.25f, 1.25f);
					helmetsGos [0].transform.localPosition = new UnityEngine.Vector3 (2.458f, -0.116f, helmetsGos [0].transform.localPosition.z);
				} else {
					helmetsGos [0].transform.localScale = new UnityEngine.Vector3 (1f, 1f, 1f);
					helmetsGos [0].transform.localPosition = new UnityEngine.Vector3 (1.94f, -0.094f, helmetsGos [0].transform.localPosition.z);
				}
				break;
			case 2://Hood активироваать шляпу (Тактический Flat Top)
				switch (bodyType) {
				case 0://для мущин
					// For the male body the hat hides when headVariation is 0, 2 or 5;
					// headVariation 3, for example, shows it.
					helmetsGos [2].SetActive (!(headTypes == 0 || headTypes == 2 || headTypes == 5));
					break;
				case 1: 
					helmetsGos [2].SetActive (true);
					break;
				case 2://для инопланетяне
					helmetsGos [2].SetActive (false); 
					break;
				}
				break;
			case 3://Activate for glasses  Тактический Flat Top
				switch (bodyType) {
				case 0://для мущин
					helmetsGos [3].SetActive (!(headTypes == 0 || headTypes == 2 || headTypes == 5));
					helmetsGos [3].transform.localScale = new UnityEngine.Vector3 (1.1f, 1.1f, 1.1f);
					break;
				case 1://для женщин
					helmetsGos [3].SetActive (true);
					helmetsGos [3].transform.localScale = new UnityEngine.Vector3 (1.1f, 1.1f, 1.1f);
					break;
				case 2://для инопланетяне
					// The alien body hides helmet 3 yet still gets the larger 1.3 scale.
					helmetsGos [3].SetActive (false); 
					helmetsGos [3].transform.localScale = new UnityEngine.Vector3 (1.3f, 1.3f, 1.3f);
					break;
				}
				break;
				}
			}

		//Head Wear
		for( int i=0; i<headWear.Length; i++){
			// Glasses show for any body type except 3; this overload has no helmet check.
			headWear[i].SetActive( i == currentGlasses && bodyType != 3);
		}

		switch (bodyType) {
		case 0:
			for( int i=0; i<clothes.Length; i++){ //Always Last
				// Clothes stay hidden while armor model 5 shows the male exo suit; if exoSuitMale
				// is null they remain visible.
				clothes[i].SetActive( i == clothesTypes && (currentArmor != 5 || exoSuitMale==null) );
			}
			for( int i=0; i<heads.Length; i++){ //Always Last
				heads[i].SetActive( i == headTypes );
			}
			// The material is assigned to the wrapped index even when that clothes object was just
			// hidden for the exo suit.
			clothes[ clothesTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			heads[ headTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			break;
		case 1:
			for( int i=0; i<womanClothes.Length; i++){ //Always Last
				womanClothes[i].SetActive( i == clothesTypes  && (currentArmor != 5 || exoSuitFemale==null) );
			}
			for( int i=0; i<womanHeads.Length; i++){ //Always Last
				womanHeads[i].SetActive( i == headTypes );
			}
			womanClothes[ clothesTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			womanHeads[ headTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			break;
		case 2:
			for( int i=0; i<alienClothes.Length; i++){ //Always Last
				alienClothes[i].SetActive( i == clothesTypes && (currentArmor != 5 || exoSuitMale==null) );
			}
			for( int i=0; i<alienHeads.Length; i++){ //Always Last
				alienHeads[i].SetActive( i == headTypes );
			}
			alienClothes[ clothesTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			alienHeads[ headTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			break;

		// Cyborg body: no clothes, head or material change.
		case 3:
			if( cyborgBody ) cyborgBody.SetActive( true );
			break;
		}

		// Weapons are set last; −1 from a negative mainWeaponId lights none.
		for( int i=0; i<weaponsGos.Length; i++){
			weaponsGos[i].SetActive( i == currentWeapon );
		}
	}

	/// <summary>
	/// Shows the character with its equipped main weapon. The helmet size, position and visibility
	/// tweaks run before DeactivateAll and the helmet loop, which keeps the visibility chosen for
	/// helmets 2 and 3.
	/// </summary>
	public void ActivateSkin( Character character ) {		
        
		int currentArmor = 0;
		if (character.armorItem.id >= 0) {
			currentArmor = character.armorItem.model;
		} else {
			currentArmor=-1; //unarmor
		}

		int currentHelmet = 0;
		if (character.helmetItem.id >= 0) {
			currentHelmet = character.helmetItem.model;
		} else {
			currentHelmet=-1; //unarmor
		}

		int currentWeapon = 0;
		// Uses the equipped weaponMain instead of a table lookup; a negative id gives −1 and no
		// weapon.
		if (character.weaponMain.id >= 0) {
			currentWeapon = character.weaponMain.model;
		} else {
			currentWeapon=-1; //unarmor
		}

		int bodyType =   character.bodyType;
		int clothesTypes = character.clothes;
		int skinType   = character.skinColor;
		int headTypes =  character.headVariation;
		int currentGlasses = character.glasses;

		// Helmets
		if (helmetsGos != null && helmetsGos.Length > 0) {
			switch (currentHelmet) {
			case 0://прибавить фуражку (ковбойская шляпа)
				if (bodyType == 2) {//инопланетяне
					helmetsGos [0].transform.localScale = new UnityEngine.Vector3 (1.25f, 1.25f, 1.25f);
					helmetsGos [0].transform.localPosition = new UnityEngine.Vector3 (2.458f, -0.116f, helmetsGos [0].transform.localPosition.z);
				} else {
					helmetsGos [0].transform.localScale = new UnityEngine.Vector3 (1f, 1f, 1f);
					helmetsGos [0].transform.localPosition = new UnityEngine.Vector3 (1.94f, -0.094f, helmetsGos [0].transform.localPosition.z);
				}
				break;
			case 2://Hood активироваать шляпу (Тактический Flat Top)
				switch (bodyType) {
				case 0://для мущин
					// Example: body type 0 with headVariation 5 hides helmet 2; the raw head value
					// is used because body type 0 never wraps it.
					helmetsGos [2].SetActive (!(headTypes == 0 || headTypes == 2 || headTypes == 5));
					break;
				case 1:
					helmetsGos [2].SetActive (true);
					break;
				case 2://для инопланетяне
					helmetsGos [2].SetActive (false); 
					break;
				}
				break;
			case 3://Activate for glasses  Тактический Flat Top
				switch (bodyType) {
				case 0://для мущин
					helmetsGos [3].SetActive (!(headTypes == 0 || headTypes == 2 || headTypes == 5));
					helmetsGos [3].transform.localScale = new UnityEngine.Vector3 (1.1f, 1.1f, 1.1f);
					break;
				case 1://для женщин
					helmetsGos [3].SetActive (true);
					helmetsGos [3].transform.localScale = new UnityEngine.Vector3 (1.1f, 1.1f, 1.1f);
					break;
				case 2://для инопланетяне
					helmetsGos [3].SetActive (false); 
					helmetsGos [3].transform.localScale = new UnityEngine.Vector3 (1.3f, 1.3f, 1.3f);
					break;
				}
				break;
			}
		}

		// Clothes and Heads
		switch (bodyType) {
		// Wrapping comes after the helmet switch, which reads headTypes only for body type 0,
		// where it is not wrapped anyway.
		case 0:
			clothesTypes = (int)UnityEngine.Mathf.Repeat (clothesTypes, clothes.Length);
			break;
		case 1:
			clothesTypes = (int)UnityEngine.Mathf.Repeat (clothesTypes, womanClothes.Length);
			headTypes = (int)UnityEngine.Mathf.Repeat (headTypes, womanHeads.Length);
			break;
		case 2:
			clothesTypes = (int)UnityEngine.Mathf.Repeat (clothesTypes, alienClothes.Length); 
			headTypes = (int)UnityEngine.Mathf.Repeat (headTypes, alienHeads.Length);
			break;
		}

		
		DeactivateAll();

		//Armors
		for( int i=0; i<armorsGos.Length; i++){
			armorsGos[i].SetActive( i == currentArmor );
		}
		if (currentArmor == 5) {
			if (bodyType == 1) {
				if (exoSuitFemale) {
					exoSuitFemale.SetActive (true);
					exoSuitFemale.GetComponent<UnityEngine.Renderer> ().material = skinsMaterials [skinType];
				}
			} else if (exoSuitMale) {
				exoSuitMale.SetActive (true);
				exoSuitMale.GetComponent<UnityEngine.Renderer> ().material = skinsMaterials [skinType];
			}
		}

		// Helmets
		if( helmetsGos != null ){
			// Example: body type 0, helmet 2, headVariation 0 skips index 2, so it stays hidden
			// from above while every other helmet turns off. For body type 3 a chosen helmet 2 or
			// 3 is simply shown.
			for( int i=0; i<helmetsGos.Length; i++){
				// Helmets 2 and 3 keep the visibility chosen per body type above.
				if( i != currentHelmet || (currentHelmet != 2 && currentHelmet != 3) || bodyType < 0 || bodyType > 2 )
					helmetsGos[i].SetActive( i == currentHelmet );
			}
		}

		//Head Wear
		for( int i=0; i<headWear.Length; i++){
			// Helmet model 1 also hides the glasses in this overload.
			headWear[i].SetActive( i == currentGlasses && bodyType != 3 && currentHelmet!=1); // 1 Combat Helmet
		}

		switch (bodyType) {
		case 0:
			for( int i=0; i<clothes.Length; i++){ //Always Last
				clothes[i].SetActive( i == clothesTypes && (currentArmor!=5 || exoSuitMale==null) );
			}
			for( int i=0; i<heads.Length; i++){ //Always Last
				heads[i].SetActive( i == headTypes );
			}
			clothes[ clothesTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			heads[ headTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			break;
		case 1:
			for( int i=0; i<womanClothes.Length; i++){ //Always Last
				// The female body checks exoSuitFemale, matching the suit shown for body type 1.
				womanClothes[i].SetActive( i == clothesTypes  && (currentArmor!=5 || exoSuitFemale==null) );
			}
			for( int i=0; i<womanHeads.Length; i++){ //Always Last
				womanHeads[i].SetActive( i == headTypes );
			}
			womanClothes[ clothesTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			womanHeads[ headTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			break;
		case 2:
			for( int i=0; i<alienClothes.Length; i++){ //Always Last
				alienClothes[i].SetActive( i == clothesTypes && (currentArmor!=5 || exoSuitMale==null) );
			}
			for( int i=0; i<alienHeads.Length; i++){ //Always Last
				alienHeads[i].SetActive( i == headTypes );
			}
			alienClothes[ clothesTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			alienHeads[ headTypes ].GetComponent<UnityEngine.Renderer>().material = skinsMaterials[ skinType ];
			break;

		case 3:
			if( cyborgBody ) cyborgBody.SetActive( true );
			break;
		}
			
		// Weapons are set last, after all body parts.
		for( int i=0; i<weaponsGos.Length; i++){
			weaponsGos[i].SetActive( i == currentWeapon );
		}
	}
	#endregion

	#region DeactivateAll
	/// <summary>
	/// Turns off armor, weapons, every head and clothes array for all body types, glasses, the
	/// cyborg body and both exo suits, making each ActivateSkin result independent of the previous
	/// character. Helmets are left as they are, so callers must set them themselves.
	/// </summary>
	void DeactivateAll() {
		//Armors
		for(int i=0; i<armorsGos.Length; i++){
			armorsGos[i].SetActive( false );
		}
		//Weapon
		for( int i=0; i<weaponsGos.Length; i++){
			weaponsGos[i].SetActive( false );
		}

		//Skins
		for( int i=0; i<heads.Length; i++){
			heads[i].SetActive( false );
		}
		for( int i=0; i<womanHeads.Length; i++){
			womanHeads[i].SetActive( false );
		}
		for( int i=0; i<alienHeads.Length; i++){
			alienHeads[i].SetActive( false );
		}
		for( int i=0; i<clothes.Length; i++){
			clothes[i].SetActive( false );
		}
		for( int i=0; i<womanClothes.Length; i++){
			womanClothes[i].SetActive( false );
		}
		for( int i=0; i<alienClothes.Length; i++){
			alienClothes[i].SetActive( false );
		}
		for( int i=0; i<headWear.Length; i++){
			headWear[i].SetActive( false );
		}
		// Null checks let these optional objects stay unassigned, unlike the arrays above, which
		// must be assigned.
		if( cyborgBody ) cyborgBody.SetActive( false );
		if( exoSuitMale ) exoSuitMale.SetActive(false);
		if( exoSuitFemale ) exoSuitFemale.SetActive(false);
	}
	#endregion

}
