/*
 * Bridges the game's unlockables to Unibill in-app purchases. Start finds the game_director and
 * data_core on the "core" object, attaches handlers to Unibiller events and initialises Unibill.
 * purchase() and restore_purchases() start store actions. The store answers through onPurchased or
 * onTransactionsRestored, which both map item ids back to unlockables via handle_purchase_unlock
 * and then raise memo_recheck_unlocks. Product ids are static strings that setup_purchase_ids
 * prefixes in Awake, so get_purchase_id and handle_purchase_unlock compare the same prefixed
 * values.
 */
using UnityEngine;
using System;

public class purchase_handler : MonoBehaviour {

	private static string purchasable_id_coin_refill1  = "coin_refill_1";
	private static string purchasable_id_coin_refill2  = "coin_refill_2";
	private static string purchasable_id_multiplier_unlock = "multiplier_unlock";
	private static string purchasable_id_unlimited_refill = "unlimited_refills";
	
	private static string purchasable_id_slot_3_unlock = "slot3_unlock";
	
	/// <summary>
	/// Guards setup_purchase_ids so a repeat call on this instance does not add the prefix to the
	/// static ids a second time.
	/// </summary>
	private bool purchase_id_setup;
	
	private data_core dataCore;

	/// <summary>
	/// Raised after purchases, after restores and for unrecognised purchase requests, so listeners
	/// can re-read unlock state; it is null with no subscribers, hence the null checks before each
	/// raise.
	/// </summary>
	public static event Action memo_recheck_unlocks;
	public game_director director;
	
	/// <summary>
	/// Set only when onBillerReady fires; restore_purchases shows a connection message instead of
	/// restoring when it holds CRITICAL_ERROR.
	/// </summary>
	private UnibillState initialise_result;


	void Awake () {
		if(!purchase_id_setup) 
		setup_purchase_ids();
	}

	// Use this for initialization
	void Start () {
		director = GameObject.Find("core").GetComponent<game_director>();
		dataCore = GameObject.Find("core").GetComponent<data_core>();
 
		// Handlers are attached before Initialise is called, so onInitialised and the purchase
		// callbacks are in place however soon Unibiller raises them.
		Unibiller.onBillerReady += onInitialised;
		Unibiller.onPurchaseComplete += onPurchased;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		 
		Unibiller.Initialise();
	}
	
	void onInitialised(UnibillState result) {
		
		initialise_result = result;
		if(Debug.isDebugBuild)
		Debug.Log("Unibill Status: "+result);
	}
	
	public void setup_purchase_ids() {
		if(purchase_id_setup) return;
		
		// Prefixing rewrites the static fields in place, which is why purchase_id_setup must stop
		// a second pass.
		string prefix = app_build.get_purchase_id_prefix();
		purchasable_id_coin_refill1 = prefix + purchasable_id_coin_refill1;
		purchasable_id_coin_refill2 = prefix + purchasable_id_coin_refill2;
		purchasable_id_multiplier_unlock = prefix + purchasable_id_multiplier_unlock;
		purchasable_id_unlimited_refill = prefix + purchasable_id_unlimited_refill;
		purchasable_id_slot_3_unlock = prefix + purchasable_id_slot_3_unlock;
		purchase_id_setup = true;
	}
	
	public void purchase(unlockables u) {
		
		
		// Coin refills are only sold while the unlimited refill's purchase count is 0; once it is
		// bought the request is dropped without any message.
		if(u == unlockables.coin_refill_1 || u == unlockables.coin_refill_2 ) {
			if(get_purchase_count(unlockables.coin_refill_unlimited)==0) {
				Unibiller.initiatePurchase(get_purchase_id(u));
			}
			
		} else {
			// These unlockables are one-time purchases and are only started while their store
			// purchase count is 0.
			if(u==unlockables.coin_refill_unlimited || u==unlockables.global_multiplier_unlock  ){
				purchase_if_not_already_purchased(u);
			}else if(u==unlockables.slot_3) {
				purchase_if_not_already_purchased(u);
			}else {
				if(Debug.isDebugBuild)
				Debug.Log("Could not recongnize purchase: "+u);
				 // Unknown unlockables start no purchase but still raise memo_recheck_unlocks so
				 // listeners can refresh.
				 if(memo_recheck_unlocks != null) memo_recheck_unlocks();
			}	
		}
	}
	
	public void purchase_if_not_already_purchased(unlockables u){
		if(get_purchase_count(u) == 0)
		  Unibiller.initiatePurchase(get_purchase_id(u));
	}
	
	/// <summary>
	/// Counts come from Unibill's records for the prefixed id; an unknown unlockable looks up the
	/// id "not_found".
	/// </summary>
	public int get_purchase_count(unlockables u) {
		return Unibiller.GetPurchaseCount(get_purchase_id(u));
	}
	
	void onPurchased(PurchasableItem item) {
		
		
	    if(Debug.isDebugBuild)
		 Debug.Log("Purchase OK: "+item.Id);
		
		 if(Debug.isDebugBuild)
		 Debug.Log(string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
		
		// The unlock is applied before memo_recheck_unlocks is raised, so listeners see the new
		// state.
		handle_purchase_unlock(item);
		if(memo_recheck_unlocks != null) memo_recheck_unlocks();
	}
	
	/// <summary>
	/// Each matching id calls director.handle_unlock with its unlockable; ids that match none of
	/// the five are ignored.
	/// </summary>
	public void handle_purchase_unlock(PurchasableItem item) {
		if(item.Id == purchasable_id_coin_refill1) {
			director.handle_unlock(unlockables.coin_refill_1);
		}
		if(item.Id == purchasable_id_coin_refill2) {
			director.handle_unlock(unlockables.coin_refill_2);
		}
		if(item.Id == purchasable_id_unlimited_refill) {
			director.handle_unlock(unlockables.coin_refill_unlimited);
		}
		if(item.Id == purchasable_id_multiplier_unlock) {
			director.handle_unlock(unlockables.global_multiplier_unlock);
		}
		if(item.Id == purchasable_id_slot_3_unlock) {
			director.handle_unlock(unlockables.slot_3);
		}
	}
	
	void onPurchaseFailed(PurchasableItem item) {
		if(Debug.isDebugBuild)
		Debug.Log("Purchase failed: "+item.Id);
	}

	void onCancelled(PurchasableItem item){
	    Debug.Log("Purchase cancelled: "+item.Id);
	}
	
	void onTransactionsRestored (bool success) {
		director.restore_message("RESTORE \n COMPLETED!");
		
		// Records on data_core that a restore has completed, which stops initial_restore_if_needed
		// from restoring again.
		if(!dataCore.is_restore_transactions_completed_once())
		dataCore.set_restore_transactions_completed_once();
				
		PurchasableItem[] items = Unibiller.AllPurchasableItems;
		for (int i = 0; i < items.Length; i++) {
			// Only non-consumable items with a positive count are re-applied, so consumable coin
			// refills are not granted again by a restore.
			if (Unibiller.GetPurchaseCount(items[i]) > 0 && items[i].PurchaseType != PurchaseType.Consumable) {
				handle_purchase_unlock(items[i]);
			}
		}
		
		// Purchases of any item, summed across all items, are enough to stop ads.
		if(get_item_purchase_count() > 0)
		director.stop_any_ads();
		
		if(Debug.isDebugBuild)
		Debug.Log("TRANSACTIONS \n RESTORED.");
		
		if(Debug.isDebugBuild)
		debug_log_items();
		
		if(memo_recheck_unlocks != null) memo_recheck_unlocks();
	}
	
	/// <summary>
	/// Restores only until the first restore completes, as recorded by data_core.
	/// </summary>
	public void initial_restore_if_needed() {
		if(!dataCore.is_restore_transactions_completed_once()){
			Debug.Log("\trestore not performed yet, restoring transactions...");
			restore_purchases();
		}
		
	}
	
	public void restore_purchases() {
		
		if(Debug.isDebugBuild) {
			Debug.Log(initialise_result);
			log_any_errors();
		}
		
		// When unlimited refill, multiplier and slot 3 are all unlocked locally, no store call is
		// made and the completed message is shown straight away.
		if(initialise_result != UnibillState.CRITICAL_ERROR) {
			if(!all_items_unlocked()) {
				Unibiller.restoreTransactions();
				director.restore_message("ATTEMPTING \n RESTORE...");
			} else {
				Debug.Log("all items restored, canceling restore purchase");
				director.restore_message("RESTORE \nCOMPLETED!");
			}	
		} else {
			director.restore_message("COULD NOT \n CONNECT");
		}
	}
	
	public void debug_log_items() {
		PurchasableItem[] items = Unibiller.AllPurchasableItems;
		for (int i = 0; i < items.Length; i++) {
			Debug.Log( items[i].Id+" : "+Unibiller.GetPurchaseCount(items[i]) );
		}
	}
	
	/// <summary>
	/// Sums purchase counts across every item Unibill knows, consumables included; two coin refills
	/// and one multiplier give 3.
	/// </summary>
	public static int get_item_purchase_count() {
		int total = 0;
		PurchasableItem[] items = Unibiller.AllPurchasableItems;
		for (int i = 0; i < items.Length; i++) {
			total += Unibiller.GetPurchaseCount(items[i]);
		}
		return total;
	}
	
	public void log_any_errors() {
		if(Debug.isDebugBuild)
		Debug.Log(Unibiller.Errors.Length);
		
		for (int i = 0; i < Unibiller.Errors.Length; i++)
		{
			
			if(Debug.isDebugBuild)
			Debug.Log(Unibiller.Errors[i]);
		}
	}
	
	public bool all_items_unlocked() {
	
		if(dataCore.is_unlockable_unlocked(unlockables.coin_refill_unlimited)
		&& dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)
		&& dataCore.is_unlockable_unlocked(unlockables.slot_3)
		) {
			return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// Maps an unlockable to its prefixed store id; anything not listed returns the literal
	/// "not_found".
	/// </summary>
	public static string get_purchase_id(unlockables u) {
		
			if(u == unlockables.coin_refill_1) {
			   return purchasable_id_coin_refill1;
			}else if(u == unlockables.coin_refill_2) {
				return purchasable_id_coin_refill2;
			}else if(u == unlockables.global_multiplier_unlock) {
				return purchasable_id_multiplier_unlock;
			}else if(u ==  unlockables.coin_refill_unlimited) {
				return purchasable_id_unlimited_refill;
			}else if(u  == unlockables.slot_3 ){
				return purchasable_id_slot_3_unlock;
			}else {
				
				return "not_found";
			}
		
	}
	
	public UnibillState get_initialize_result() {
		return initialise_result;
	}
}
