using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// The private init flag is not serialized, since XmlSerializer writes only public members.
/// </summary>
[System.Serializable()]
public class PromotionCode
{
	public string Code;
	public string Reward;
	bool init;
	
	/// <summary>
	/// init is always false on a new object, so both strings always start empty.
	/// </summary>
	public PromotionCode(){
		if (init)
			return;
		
		Code = string.Empty;
		Reward = string.Empty;
		
		init = true;
	}
	
	/// <summary>
	/// Code and Reward are set to empty and then overwritten by the arguments, which may be null.
	/// </summary>
	public PromotionCode( string code , string reward){
		
		if (!init){
			Code = string.Empty;
			Reward = string.Empty;
			
			init = true;
		}
		
		this.Code = code;
		this.Reward = reward;
	}
}
