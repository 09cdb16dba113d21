/*
 * Decides at startup whether a rate-the-app prompt should show, through the static DisplayNow
 * flag, and handles the prompt's two answers. Start stops early when the device is offline or once
 * the RateStars key exists. Otherwise it compares today with a stored reference day and month, and
 * on each launch at least two days past that reference it raises a stored counter, turning the
 * prompt on once the counter passes 4. OkBotao stores RateStars and opens the store for the
 * current platform. cancel moves the reference date to today and zeroes the counter, so the count
 * starts over.
 */
using UnityEngine;
using System;

public class RateGame : MonoBehaviour {	
		
		/// <summary>
		/// Static, so every instance shares one visibility flag; Start clears it before any check,
		/// so an offline launch never shows the prompt.
		/// </summary>
		public static bool DisplayNow=false;

		private void OkBotao(){
			
		
			// The mere presence of this key makes Start skip all checks on every later launch.
			PlayerPrefs.SetInt("RateStars",1);				
			if(Application.platform==RuntimePlatform.IPhonePlayer){
			StoreManager.ReviewApp("YOUR_APP_STORE_ID");	
			}
			if(Application.platform==RuntimePlatform.Android){
				string URLToOpen = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
         		Application.OpenURL(URLToOpen);
			}
			DisplayNow=false;	
			
			
		}
		
		private void cancel(){
			
			ontem = System.DateTime.Now.Day;
	       			PlayerPrefs.SetInt("RateStars_Mostrou_dia", ontem);
	       			
	       		Month = System.DateTime.Now.Month;
	       			PlayerPrefs.SetInt("RateStars_Mostrou_mes", Month);
		       			contador=0;
	       			// Persisting 0 means five more qualifying launches are needed before the
	       			// prompt returns.
	       			PlayerPrefs.SetInt("RateStars_contador", contador);
	       			
		
		       		DisplayNow=false;	
		
		}

		
		int ontem;
		int hoje;
		int diferenca;
		int Month;
		int contador;
		
		// Use this for initialization
	void Start () {	
	
	DisplayNow=false;
	
	if(Application.internetReachability == NetworkReachability.NotReachable){
			
			
		
		return;	
			
		
	}
	
	
		
       if(!PlayerPrefs.HasKey("RateStars")){
	       
	       
	       
	       
	       		hoje = System.DateTime.Now.Day;
	       		
	       
	       
	       
	       
	       if(PlayerPrefs.HasKey("RateStars_Mostrou_dia") && PlayerPrefs.HasKey("RateStars_Mostrou_mes")){
		       	ontem = PlayerPrefs.GetInt("RateStars_Mostrou_dia");
		       	Month    = PlayerPrefs.GetInt("RateStars_Mostrou_mes");
	       
	       }else{
		       	// First run: stamps today as the reference day and month, giving a difference of
		       	// 0 this launch.
		       	ontem = System.DateTime.Now.Day;
		       	PlayerPrefs.SetInt("RateStars_Mostrou_dia", ontem);
		       	Month = System.DateTime.Now.Month;
		       	PlayerPrefs.SetInt("RateStars_Mostrou_mes", Month);
	       }   		
	       
	       		// Day-of-month subtraction; a later month adds the length of the stored month
	       		// (e.g. day 3 minus day 28 of February is -25, plus 28 gives 3), and the cases
	       		// below set the day after a month's last day to 1.
	       		diferenca = hoje-ontem;
	       		if(System.DateTime.Now.Month != Month){
	       			diferenca += System.DateTime.DaysInMonth(System.DateTime.Now.Year, Month);
	       		}
		       
		       if(   hoje==1 && ontem==31){
			       		diferenca=1;
		       }else
		       if(   hoje==1 && ontem==30){
			      		
			       
			       
			       		if(Month==4 || Month==6 || Month==9 || Month==11){
			       				diferenca=1;
			       		}
			       
			       
			       	
		       	
		       }else
		       
		       if(   hoje==1 && ontem==28 && Month==02){
			       	 	diferenca=1;
		       }else
		        if(   hoje==1 && ontem==29 && Month==02){
			       		diferenca=1;
		       }
		     
		       
		      
		       
		   // The reference date is only moved by cancel or first run, so once two days have passed
		   // every launch counts. Example: stored day 10, today 13 in the same month gives 3, and
		   // the counter rises.
		   if(diferenca>=2){


			       if(PlayerPrefs.HasKey("RateStars_contador")){
			       			contador=PlayerPrefs.GetInt("RateStars_contador");
			       }
			       
			       contador=contador+1;
			       PlayerPrefs.SetInt("RateStars_contador", contador);

			       // Counter 5 and up shows the prompt, so the fifth qualifying launch is the
			       // first to display it.
			       if(contador>4){
				       
				   		DisplayNow=true;
				        
			       }else{
				       DisplayNow=false;

			       }
			       	
		   }else{
			   		DisplayNow=false;
		   }
		       
		       
		       	
       
       
       
       }
       
       
        
		
		
		
		
	}
}
