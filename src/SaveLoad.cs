/*
 * Keeps user-made synth presets in PlayerPrefs and shows them as extra pages in a paged list,
 * after the built-in pages. Each custom page has a name key NewPage_<index>, counted from zero in
 * newPageList order. It also has a set of Preset_ keys keyed by its one-based page number, which
 * is the index plus startingPageNumber plus one. NewPageID stores the page count after each create
 * or delete, and together with startingPageNumber it gives how many name keys to read. Saves run
 * NameYourFart, then CreateNewPage, then SaveUserValues; deletes remove keys and then close the
 * gaps in both key sets so names and page numbers stay lined up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UI.Pagination;

public class SaveLoad : MonoBehaviour {

		/// <summary>
		/// One entry per page, rebuilt by AccountPages; ReplaceUserValues walks it to shift preset
		/// keys down.
		/// </summary>
		public List <int> pageIDList = new List <int> ();
		/// <summary>
		/// Custom page names in NewPage_ index order; a name's list index plus startingPageNumber
		/// plus one is its page number.
		/// </summary>
		public List <string> newPageList = new List <string> ();

		/// <summary>
		/// Page count taken in Awake, before any custom page is added, so it counts only the
		/// built-in pages.
		/// </summary>
		[HideInInspector]
		public int startingPageNumber;

		public ButtonFunctionality buttonScript;
		public PagedRect FartListScript;
		public FartSynth SynthScript;
		public InputField nameInput;
		public GoogleMobileAdsDemoScript adScript;

		private Page pageScript;
		private GameObject nameInputObject;
		private Statistics statsScript;
		private string pageName;
		private int pageID;
		private string newPageName;
		/// <summary>
		/// Cached NewPageID; the number of custom pages is this minus startingPageNumber.
		/// </summary>
		private int newPageTotal;

		public Text placeholderText;

		public Page TemplatePage;

		private string debugRandomWord;

		public bool newPagesLoaded;
		/// <summary>
		/// Set by DeleteAllCustomFarts so DeletePage skips removing buttons one by one, because all
		/// custom buttons are removed together first.
		/// </summary>
		public bool deletingAll;
		public int deleteCount;
		public bool doneDeleting = true;
		/// <summary>
		/// Counts saves; an interstitial shows when it reaches saveThreshold, and then it resets.
		/// </summary>
		private int saveCount;
		private int saveThreshold = 2;

	
		void Awake(){

			// Both values are read in Awake so Start's calls can use them; the page count is taken
			// before LoadNewPageOnStart adds custom pages.
			newPageTotal = PlayerPrefs.GetInt("NewPageID");
			startingPageNumber = FartListScript.NumberOfPages;

		statsScript = gameObject.GetComponent <Statistics>();

		}


		void Start(){


			// Order matters: names are read into newPageList first, then pages are built from
			// them, and only then are page IDs counted, so the IDs include the custom pages.
			AccountNewPages ();
			LoadNewPageOnStart ();
			AccountPages ();



		}



		void Update(){

			if (Input.GetKeyDown ("`")) {
			
			}

		}


		public void AccountPages (){

			// Starting one below DefaultPage gives the first page the ID DefaultPage; with
			// DefaultPage 1 and 8 pages the list is 1 to 8.
			pageID = FartListScript.DefaultPage -1;

			pageIDList.Clear ();

			foreach ( Page p in FartListScript.Pages ){
				pageID++;
			
				pageIDList.Add (pageID);

		}



		}



		public void AccountNewPages (){
			//This checks and fixes PlayerPrefs after a custom user FART is deleted.

			newPageList.Clear();

			// A delete leaves one NewPage_ key missing. When index i is missing, the name at i+1
			// moves down and its key is dropped, so at i+1 the key is missing again and pulls from
			// i+2, and the gap moves to the end. Example: with keys 0 and 2 and two names
			// expected, i=1 takes the name from key 2.
			for (int i = 0; i < (newPageTotal - (startingPageNumber)); i++) {

				if (PlayerPrefs.HasKey ("NewPage_" + i)) {

					newPageName = PlayerPrefs.GetString ("NewPage_" + i);
					newPageList.Add (newPageName);


				} else {

					string swapPage = PlayerPrefs.GetString ("NewPage_" + (i + 1));
					PlayerPrefs.SetString ("NewPage_" + i, swapPage);
					PlayerPrefs.DeleteKey ("NewPage_" + (i + 1));
				
					newPageName = PlayerPrefs.GetString ("NewPage_" + i);
					newPageList.Add (newPageName);

				}



			}

		}








		//.....................WHERE IT ALL STARTS............
		bool CheckName(string s)
		{
			
			// Returns true at the first character that is not whitespace; an empty or
			// all-whitespace name falls through to the popup and returns false.
			foreach (char c in s)
			{
				if (!char.IsWhiteSpace(c))
				{
					return true;
				}
			}
			//error message
			buttonScript.needNameText = true;
			buttonScript.PopUpMessage ();
			print ("Your fart needs a name!");
			return false;
		}
			
	



		//............Both of these neext methods are called upon a  "save" input press................
		public void NameYourFart () {



			pageName = nameInput.text;//Input text is retrived here when "save" is pressed
		
		
		
			// Does nothing unless the button script has flagged a name as chosen; the flag is
			// cleared once the name passes CheckName, including when the duplicate popup follows.
			if (buttonScript.nameChosen == true){


				
				if(CheckName(pageName)){

					buttonScript.nameChosen = false;

			



	//..........CHECK OVERWRITE: IF NEW FART HAS IDENTICAL NAME, ASK TO OVERWRITE....................
			foreach (string n in newPageList){
				
					// A name already in newPageList stops the save here and shows the overwrite
					// prompt instead.
					if (n == pageName){

					//Page has duplicate
				

					buttonScript.overWriteText = true;
					buttonScript.PopUpMessage ();

				return;



					}



			}



					// CreateNewPage must run first: it adds the name to newPageList, and
					// SaveUserValues finds the page number by looking the name up there.
					CreateNewPage ();
					SaveUserValues ();

				

				
				} else {

					buttonScript.SaveFartButton();



				}

			} else if (buttonScript.nameChosen == false){



			}



		}


		//........CREATE FROM SCRATCH.............................//

		public void CreateNewPage () {

			FartListScript.AddPageUsingTemplate ();
			FartListScript.CreateNewButton ();

			// NewPageID is set to the page count after the add, so the next Awake can work out how
			// many name keys exist.
			PlayerPrefs.SetInt ("NewPageID",FartListScript.NumberOfPages);
			newPageTotal = PlayerPrefs.GetInt ("NewPageID");

	

			// Writes the name into the first free NewPage_ slot; the inclusive bound reaches at
			// least one index past the custom names already stored.
			for (int i = 0; i <= (newPageTotal); i++) {
				if(PlayerPrefs.HasKey("NewPage_" + i)){

					continue;

				} else {





					PlayerPrefs.SetString ("NewPage_" + i, pageName);

					newPageName = PlayerPrefs.GetString ("NewPage_" + i);

					foreach (string n in newPageList){

						// A name matching one already listed is stored with _2 appended; the
						// suffix is always _2, whatever the number of matches.
						if (n == newPageName) {

							PlayerPrefs.SetString ("NewPage_" + i, pageName + "_" + (2));

							newPageName = PlayerPrefs.GetString ("NewPage_" + i);

							print ("*************ERROR**********ERROR***********");

							print ("A DUPLICATE SLIPPED INTO THE INDEX. CHANGING ITS NAME TO " + newPageName);



						} 
					
				
					}




					newPageList.Add (newPageName);
					// The list is then rebuilt from the keys, so it follows NewPage_ order rather
					// than the order of adds.
					AccountNewPages ();

					break;

				}
			}

		




		}



		public void OverWritePage (){


			//integer for which pagination page will be current
			FartListScript.CurrentPage = (1+(newPageList.IndexOf (nameInput.text) + (startingPageNumber)));


			// Uses the same formula as SaveUserValues: with 5 built-in pages, the name at index 2
			// is page 8. Setting CurrentPage first and then saving rewrites that page's preset
			// keys.
			SaveUserValues();



		}









		public void LoadNewPageOnStart(){


			// Logs name keys that hold an empty string; this loop changes no state.
			for (int i = 0; i < (newPageTotal - (startingPageNumber)); i++) {


					newPageName = PlayerPrefs.GetString ("NewPage_" + i);

					if (newPageName == string.Empty){
					
						print ("Page Name = " + ("NewPage_" + i) + " is blank!");

					
					} else if ( PlayerPrefs.HasKey ("NewPage_" + i)){

				}


				}

				

			


			//This loads the pagination pages from the PlayerPrefs strings.
			for (int j = 0; j <(newPageTotal-(startingPageNumber)); j++) {

				// Each pass puts a stored name into the template's title and child Text before
				// AddPageUsingTemplate, so each page is added while the template shows that name.
				Text pageText = TemplatePage.GetComponentInChildren<Text>();
				TemplatePage.PageTitle = PlayerPrefs.GetString ("NewPage_" + j);
			
			
				pageText.text = TemplatePage.PageTitle;
				FartListScript.AddPageUsingTemplate();
			}



			FartListScript.StartingPageMaker ();

			newPagesLoaded = true;


		}





		//This method will save NEW PAGINATION PAGE INFO
		public void SaveUserValues (){
		
			saveCount ++;


			// The name must be in newPageList: index 2 with 5 built-in pages gives page 8. If the
			// name is absent, IndexOf gives -1 and pageNumber equals startingPageNumber.
			int pageNumber = 1 + (newPageList.IndexOf(nameInput.text) 
				+ (startingPageNumber));


			// The Preset_<n> key marks the page as holding a saved preset; LoadUserValues and
			// ReplaceUserValues test for it.
			PlayerPrefs.SetString ("Preset_" + pageNumber, "Preset_" + pageNumber); 

			// Thirteen values are stored per page, four modes then nine slider values;
			// LoadUserValues, DeletePage and ReplaceUserValues use the same key names.
			PlayerPrefs.SetFloat("Preset_TootMode_" + pageNumber, SynthScript.tootMode);
			PlayerPrefs.SetFloat("Preset_GassyMode_"+ pageNumber, SynthScript.gassyMode);
			PlayerPrefs.SetFloat("Preset_LowEndMode_"+ pageNumber, SynthScript.lowEndMode);
		
			PlayerPrefs.SetFloat("Preset_SqueekMode_" + pageNumber, SynthScript.squeekMode);


			PlayerPrefs.SetFloat("Preset_TootPitch_"+ pageNumber, SynthScript.tootPitch.value);
			PlayerPrefs.SetFloat("Preset_TootLength_"+ pageNumber, SynthScript.tootLength.value);//tootLength
			PlayerPrefs.SetFloat("Preset_LELength_"+ pageNumber, SynthScript.lowEndLengthSlider.value);

			PlayerPrefs.SetFloat("Preset_SqueekPitch_" + pageNumber, SynthScript.squeekPitchSlider.value);
			PlayerPrefs.SetFloat("Preset_SqueekLength_" + pageNumber, SynthScript.squeekLengthSlider.value);


			PlayerPrefs.SetFloat("Preset_Length_"+ pageNumber, SynthScript.fartLength.value);
			PlayerPrefs.SetFloat("Preset_P1_"+ pageNumber, SynthScript.fartP1.value);
			PlayerPrefs.SetFloat("Preset_P2_"+ pageNumber, SynthScript.fartP2.value);
			PlayerPrefs.SetFloat("Preset_Wobble_"+ pageNumber, SynthScript.wobbleSlider.value);

	


			FartListScript.SetThisPage (pageNumber);



			buttonScript.SetPaginationPage(2);


			// The saving flag is raised only when the button script reports the menu as not open.
			if (buttonScript.Open == false) {
				buttonScript.saving = true;
			} else if (buttonScript.Open == true) {
			}


			// The input is reset only after pageNumber is computed, because that lookup reads
			// nameInput.text.
			nameInput.text = placeholderText.text;




			// With saveThreshold 2, every second save shows an interstitial and restarts the
			// count.
			if (saveCount >= saveThreshold) {
				adScript.ShowInterstitial ();
				saveCount = 0;
			}


		}









		public void LoadUserValues(){
	
			// Sound stops before any check, so even a page without a saved preset ends playback.
			SynthScript.StopAll();
			

			// Only pages with the Preset_ marker load; built-in pages leave the synth settings as
			// they are.
			if (PlayerPrefs.HasKey ("Preset_" + FartListScript.CurrentPage)) {

		

			// Each value is set and its apply method is called straight away, so the synth picks
			// up the stored value.
			SynthScript.tootMode = PlayerPrefs.GetFloat("Preset_TootMode_" + FartListScript.CurrentPage);
				SynthScript.TootToggle();

			SynthScript.gassyMode = PlayerPrefs.GetFloat("Preset_GassyMode_" + FartListScript.CurrentPage);
				SynthScript.GassyToggle();

			SynthScript.lowEndMode = PlayerPrefs.GetFloat("Preset_LowEndMode_" + FartListScript.CurrentPage);
				SynthScript.LowEndToggle();

			SynthScript.squeekMode = PlayerPrefs.GetFloat("Preset_SqueekMode_" + FartListScript.CurrentPage);
				SynthScript.SqueekToggle();


			SynthScript.tootPitch.value = PlayerPrefs.GetFloat("Preset_TootPitch_" +  FartListScript.CurrentPage);
				SynthScript.TootPitch();
			SynthScript.tootLength.value = PlayerPrefs.GetFloat("Preset_TootLength_" + FartListScript.CurrentPage);//tootLength
				SynthScript.TootLength();//tootLength
			SynthScript.lowEndLengthSlider.value = PlayerPrefs.GetFloat("Preset_LELength_" + FartListScript.CurrentPage);
				SynthScript.LowEndLength();

			SynthScript.squeekPitchSlider.value = PlayerPrefs.GetFloat("Preset_SqueekPitch_" + FartListScript.CurrentPage);
				SynthScript.SqueekPitch();
			SynthScript.squeekLengthSlider.value = PlayerPrefs.GetFloat("Preset_SqueekLength_" + FartListScript.CurrentPage);
				SynthScript.SqueekLength();

			SynthScript.fartLength.value = PlayerPrefs.GetFloat("Preset_Length_" + FartListScript.CurrentPage);
				SynthScript.FartLength();
			SynthScript.fartP1.value = PlayerPrefs.GetFloat("Preset_P1_" + FartListScript.CurrentPage);
				SynthScript.Pitch1();
			SynthScript.fartP2.value = PlayerPrefs.GetFloat("Preset_P2_" + FartListScript.CurrentPage);
				SynthScript.Pitch2();
			SynthScript.wobbleSlider.value = PlayerPrefs.GetFloat("Preset_Wobble_" + FartListScript.CurrentPage);
				SynthScript.WobbleSlider();


			}else{

				return;
			}




		}



		public void DeletePage (){

			doneDeleting = false;

			// Maps the current page to its index in newPageList: the name count, minus the pages
			// after this one, minus one. Example: 5 built-in and 3 custom pages (8 in all),
			// current page 7: 3 - (8 - 7) - 1 = 1, the second custom name.
			int newPageLocation = newPageList.Count-(FartListScript.NumberOfPages - FartListScript.CurrentPage)-1;  

			// This leaves a gap in the NewPage_ keys, which AccountNewPages closes later in this
			// method.
			PlayerPrefs.DeleteKey ("NewPage_" + newPageLocation);

			newPageList.RemoveAt (newPageLocation);


			for (int i = newPageLocation; i < newPageList.Count; i++) {

				if(newPageList[i] == null){
					print ("Index = " + i + " Null!");

				} else {
			
				newPageList [i] = newPageList [i];
				}

			}



			// Clears the marker and the stored values of the page being deleted; ReplaceUserValues
			// then finds this page number without a marker and fills it from the next page.
			PlayerPrefs.DeleteKey ("Preset_" + FartListScript.CurrentPage);


			PlayerPrefs.DeleteKey ("Preset_TootMode_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_GassyMode_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_LowEndMode_" + FartListScript.CurrentPage);

			PlayerPrefs.DeleteKey ("Preset_SqueekMode_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_SqueekPitch_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_SqueekLength_" + FartListScript.CurrentPage);

			
			PlayerPrefs.DeleteKey ("Preset_LELength_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_TootLength_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_TootPitch_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_Length_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_P1_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_P2_" + FartListScript.CurrentPage);
			PlayerPrefs.DeleteKey ("Preset_Wobble_" + FartListScript.CurrentPage);

			//Delete BUTTON here.
		
			if (deletingAll == false) {
				// Buttons are removed one at a time only outside DeleteAllCustomFarts, which
				// removes them all at once first.
				FartListScript.DeleteButton ();
		
				FartListScript.PreviousPage ();
				FartListScript.NextPage ();
			}
		
	
			// Pages is zero-based while CurrentPage is one-based, hence the minus one.
			FartListScript.RemovePage(FartListScript.Pages[FartListScript.CurrentPage-1], true);//This removes the page from the pagination script


			// newPageTotal must be updated before AccountNewPages, whose loop bound depends on it.
			PlayerPrefs.SetInt("NewPageID", FartListScript.NumberOfPages);
			newPageTotal = PlayerPrefs.GetInt("NewPageID");

		
			// The order is: close the name-key gap, renumber pageIDList for the smaller page
			// count, then shift preset keys down over that list.
			AccountNewPages ();

			AccountPages ();
			ReplaceUserValues ();

		}

		public void DeleteAllCustomFarts () {

			if (deletingAll == false) {
				// On the first call the page count is captured once, because each DeletePage
				// lowers NumberOfPages while the loop runs.
				deleteCount = FartListScript.NumberOfPages;

				FartListScript.DeleteAllNewButtons ();
			}
			for (int i = 0; i < (deleteCount) - (startingPageNumber); i++) {

				deletingAll = true;

				// Always deletes the first custom page, and the remaining pages and keys shift
				// down. With 8 pages and 5 built-in, three passes each delete page 6.
				FartListScript.SetThisPage (startingPageNumber + 1);

				DeletePage ();
			
				// deletingAll is cleared on the last pass; with no custom pages the loop never
				// runs and it stays false.
				if (i == (deleteCount) - (startingPageNumber) - 1) {
					deletingAll = false;
				}
			}

		}



		public void DeletePlayerPrefs () {

			PlayerPrefs.DeleteAll();
			// The stored fart count is written back after the wipe, so it survives a full reset.
			PlayerPrefs.SetInt("FartCount", statsScript.fartCount);
		}


		/// <summary>
		/// After a delete, preset keys above the gap are moved down one page number so each page
		/// again reads its own "Preset_" keys. The walk begins after the built-in pages, which have
		/// no "Preset_" keys, and stops at the first page number past the page count.
		/// </summary>
		public void ReplaceUserValues(){

			// Example with DefaultPage 1 and 5 built-in pages, after deleting page 6 of 8:
			// pageIDList runs 1 to 7. Page 6 lacks its marker and takes page 7's values. Page 7,
			// now unmarked, then takes page 8's values, and page 8's keys are dropped.
			foreach (int i in pageIDList.Where (p => p > startingPageNumber)) {
				if(i == (FartListScript.NumberOfPages+1)){

					return;
				} else if (PlayerPrefs.HasKey ("Preset_" + i)) {

				} else if(!PlayerPrefs.HasKey (string.Empty)){	
				
					// Pages that still have the marker are skipped. An unmarked page is rewritten
					// with the next page's values and those source keys are deleted, which leaves
					// the next page unmarked in turn.
					PlayerPrefs.SetString ("Preset_" + i, "Preset_" + i); 

					PlayerPrefs.SetFloat ("Preset_Length_" + i, PlayerPrefs.GetFloat ("Preset_Length_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_Wobble_" + i, PlayerPrefs.GetFloat ("Preset_Wobble_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_LELength_" + i, PlayerPrefs.GetFloat ("Preset_LELength_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_SqueekPitch_" + i, PlayerPrefs.GetFloat ("Preset_SqueekPitch_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_SqueekLength_" + i, PlayerPrefs.GetFloat ("Preset_SqueekLength_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_P1_" + i, PlayerPrefs.GetFloat ("Preset_P1_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_P2_" + i, PlayerPrefs.GetFloat ("Preset_P2_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_TootLength_" + i, PlayerPrefs.GetFloat ("Preset_TootLength_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_TootPitch_" + i, PlayerPrefs.GetFloat ("Preset_TootPitch_" + (i + 1)));

					PlayerPrefs.SetFloat ("Preset_TootMode_" + i, PlayerPrefs.GetFloat ("Preset_TootMode_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_GassyMode_" + i, PlayerPrefs.GetFloat ("Preset_GassyMode_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_LowEndMode_" + i, PlayerPrefs.GetFloat ("Preset_LowEndMode_" + (i + 1)));
					PlayerPrefs.SetFloat ("Preset_SqueekMode_" + i, PlayerPrefs.GetFloat ("Preset_SqueekMode_" + (i + 1)));

				////Delete Old ones

					PlayerPrefs.DeleteKey ("Preset_" + (i + 1));

					PlayerPrefs.DeleteKey ("Preset_Length_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_Wobble_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_LELength_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_SqueekPitch_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_P1_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_P2_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_TootLength_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_TootPitch_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_TootMode_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_GassyMode_" + (i + 1));
					PlayerPrefs.DeleteKey ("Preset_LowEndMode_" + (i + 1));
										PlayerPrefs.DeleteKey ("Preset_SqueekMode_" + (i + 1));


			} else {
					return;
				}


			}
		}

		}
