/*
 * Wraps a player's DataPlayer record and stats with display helpers. It lazily loads and caches
 * flag and photo textures and builds name forms from data.ad. It also maps the data.mevki,
 * data.ten and data.sac enums to labels and colours. Cached values are computed on first access
 * and are not refreshed if data changes later.
 */
using System;
using UnityEngine;

public class Player
{
	public DataPlayer data;
	public DataPlayerStats stats;

	Texture _flag,
			_photo;

	string  _shortName = string.Empty, 
			_surname = string.Empty;

	public Texture flag
	{
		get {
			// The texture is loaded once and reused; if a load returns null, the next access tries
			// again.
			if(_flag != null)
				return _flag;
			
			_flag = DataFile.LoadResTexture("flags/"+data.ulke);
			return _flag;
		}
	}

	public Texture photo
	{
		get {
			if(_photo != null)
				return _photo;
			
			// The resource path is built from the integer value of data.ten.
			_photo = DataFile.LoadResTexture("photos/p"+(int)data.ten);
			return _photo;
		}
	}
	
	public string mainPosName
	{
		get {
			switch(data.mevki)
			{
			case MainPos.D : return "Defender";
			case MainPos.M : return "Mildfielder";
			case MainPos.F : return "Forwarder";
			}
			
			// Any data.mevki value other than D, M or F falls through to this label.
			return "Goalkeeper";
		}
	}

	public string shortName
	{
		get {
			// An empty string marks the value as not yet computed, so an empty result is
			// recomputed on every access.
			if(_shortName != string.Empty)
				return _shortName;

			// Example: "Ab Cd Ef" gives "A. Cd", and a single word is returned unchanged.
			string[] ws = data.ad.Split(new char[]{' '});

			if(ws.Length < 2)
				_shortName = ws[0];
			else
				_shortName = ws[0][0]+". "+ws[1];
			
			return _shortName;
		}
	}

	public string surname
	{
		get {
			if(_surname != string.Empty)
				return _surname;

			string[] ws = data.ad.Split(new char[]{' '});
			// Example: "Ab Cd Ef" gives "Ef".
			_surname = ws[ws.Length - 1];
			
			return _surname;
		}
	}
	
	public string numName(string separator = " ")
	{
		// Example: num 7 with separator "-" gives "7-" followed by the full data.ad.
		return data.num + separator + data.ad;
	}

	public string numShortName(string separator = " ")
	{
		return data.num + separator + shortName;
	}

	public string numSurname(string separator = " ")
	{
		return data.num + separator + surname;
	}
	
	public Color GetSkinColor()
	{
		switch(data.ten)
		{
		case SkinColor.white : return Trans.MakeColor(200,140,115,255);
		case SkinColor.dark  : return Trans.MakeColor(110,80,65,255);
		case SkinColor.black : return Trans.MakeColor(60,45,40,255);
		}
		
		// Any skin value without a case returns black; the hair and head colour methods below
		// follow the same rule.
		return Color.black;
	}
	
	public Color GetHeadColor()
	{
		switch(data.ten)
		{
		case SkinColor.white : return Color.white;
		case SkinColor.dark  : return Trans.MakeColorOne(175);
		case SkinColor.black : return Trans.MakeColorOne(90);
		}
		
		return Color.black;
	}
	
	public Color GetHairColor()
	{
		switch(data.sac)
		{
		case HairColor.black : return Trans.MakeColor(110,110,110,255);
		case HairColor.Brown : return Trans.MakeColor(208,137,47,255);
		case HairColor.light : return Trans.MakeColor(169,161,119,255);
		case HairColor.white : return Trans.MakeColor(205,205,205,255);
		case HairColor.yellow: return Trans.MakeColor(255,204,69,255);
		}
		
		return Color.black;	
	}
	
	public Color GetPosColor()
	{
		// D maps to yellow, M to red, F to cyan, and every other position to green.
		if(data.mevki == MainPos.D)
			return Color.yellow;
		
		if(data.mevki == MainPos.M)
			return Color.red;
		
		if(data.mevki == MainPos.F)
			return Color.cyan;
		
		return Color.green;
	}
}
