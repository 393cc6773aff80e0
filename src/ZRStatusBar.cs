/*
 * Shows the local player's module for one battle slot. When a vehicle is chosen, remote and AI
 * vehicles are ignored; for the local vehicle, the slot's button is shown or hidden and its icon
 * set, and the handler follows module installs on that vehicle. Every frame, the module's Cage
 * setting drives the raw image's UV height, the fill amount and a number or percent label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRStatusBar : MonoBehaviour {

	public ZRBattleSlot slot;
	public GameObject button;
	public Image image;
	public Image icon;
	public Text label;
	public RawImage raw;

	private ZRModule module;
	private ZRVehicle vehicle;
	private Rect uvRect;

	private void Awake(){
		raw = GetComponentInChildren<RawImage>();
		ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
	}

	private void OnDestroy(){
		ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;
		if (vehicle != null){
			vehicle.OnInstalledModuleEvent -= OnInstalledModuleReaction;
		}
	}

	private void OnVehicleChooseReaction(ZRVehicle vehicle){
		// If multiplayer and not local user.
		if (vehicle.sync != null && !vehicle.sync.photonView.isMine){
			return;
		}
		if (vehicle.ai) return;
		// The previous vehicle's handler is removed so that only one vehicle drives this slot.
		if (this.vehicle != null){
			this.vehicle.OnInstalledModuleEvent -= OnInstalledModuleReaction;
		}
		this.vehicle = vehicle;
		if (vehicle.slotModules.ContainsKey(slot)){
			module = vehicle.slotModules[slot];
			if (module == null){
				button.gameObject.SetActive(false);
			}else{
				button.gameObject.SetActive(true);
				if (ZRStaff.instance != null){
					icon.sprite = ZRStaff.GetModules()[module.id].icon;
				}
			}
		}else{
			button.gameObject.SetActive(false);
		}
		vehicle.OnInstalledModuleEvent += OnInstalledModuleReaction;
	}

	private void OnInstalledModuleReaction(ZRBattleSlot slot, int id){
		if (slot == this.slot){
			if (id == -1){
				button.gameObject.SetActive(false);
				// A -1 id means the slot was emptied.
				ZRUIDispatcher.Death(slot);
			}else{
				button.gameObject.SetActive(true);
				if (ZRStaff.instance != null){
					icon.sprite = ZRStaff.GetModules()[id].icon;
				}
			}
		}
	}

	private void Update(){
		if (vehicle != null){
			// Picks up a slot change that arrived without an install event.
			if (vehicle.slotModules.ContainsKey(slot) && vehicle.slotModules[slot] != module){
				module = vehicle.slotModules[slot];
			}
		}
		if (module == null){
			return;
		}
		var proc = module.settings[ZRSetting.Cage, false];
		if (raw != null){
			uvRect.Set(0, 0, 1, proc.max);
			raw.uvRect = uvRect;
		}
		if (image != null){
			// The fill is updated only when it differs by more than 0.1, so small changes do not
			// redraw it.
			if (Mathf.Abs(image.fillAmount - proc.percent) > 0.1f){
				image.fillAmount = proc.percent;
			}
		}
		if (label != null){
			var value = proc.current;
			// A max of 1 or less is read as a fraction, so a current of 0.37 shows "37%"; a max of
			// 30 with a current of 12.8 shows "12".
			var percents = proc.max <= 1f;
			if (percents){
				value *= 100f;
			}
			var txt = ((int)value).ToString();
			if (percents){
				txt += "%";
			}
			if (label.text != txt){
				label.text = txt;
			}
		}
	}

}
