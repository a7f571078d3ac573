/*
 * Holds twenty-five integer settings, named Unit1_1 through Unit5_5, for XML loading and saving.
 * Each field carries an XmlAttribute with its own name, so every value is read from and written to
 * an attribute of one element, not a child element. XmlSerializer builds the object through the
 * parameterless constructor, so any attribute missing from the XML stays 0.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class EnemyConfig{
	[XmlAttribute("Unit1_1")]
	public int Unit1_1;
	[XmlAttribute("Unit1_2")]
	public int Unit1_2;
	[XmlAttribute("Unit1_3")]
	public int Unit1_3;
	[XmlAttribute("Unit1_4")]
	public int Unit1_4;
	[XmlAttribute("Unit1_5")]
	public int Unit1_5;
	[XmlAttribute("Unit2_1")]
	public int Unit2_1;
	[XmlAttribute("Unit2_2")]
	public int Unit2_2;
	[XmlAttribute("Unit2_3")]
	public int Unit2_3;
	[XmlAttribute("Unit2_4")]
	public int Unit2_4;
	[XmlAttribute("Unit2_5")]
	public int Unit2_5;
	[XmlAttribute("Unit3_1")]
	public int Unit3_1;
	[XmlAttribute("Unit3_2")]
	public int Unit3_2;
	[XmlAttribute("Unit3_3")]
	public int Unit3_3;
	[XmlAttribute("Unit3_4")]
	public int Unit3_4;
	[XmlAttribute("Unit3_5")]
	public int Unit3_5;
	[XmlAttribute("Unit4_1")]
	public int Unit4_1;
	[XmlAttribute("Unit4_2")]
	public int Unit4_2;
	[XmlAttribute("Unit4_3")]
	public int Unit4_3;
	[XmlAttribute("Unit4_4")]
	public int Unit4_4;
	[XmlAttribute("Unit4_5")]
	public int Unit4_5;
	[XmlAttribute("Unit5_1")]
	public int Unit5_1;
	[XmlAttribute("Unit5_2")]
	public int Unit5_2;
	[XmlAttribute("Unit5_3")]
	public int Unit5_3;
	[XmlAttribute("Unit5_4")]
	public int Unit5_4;
	[XmlAttribute("Unit5_5")]
	public int Unit5_5;
	
	public EnemyConfig(){
	}

	/// <summary>
	/// Arguments map to fields in name order: the five Unit1 values first, then Unit2, and so on up
	/// to Unit5_5. A call with the values 1 through 25 sets Unit1_1 to 1, Unit2_1 to 6 and Unit5_5
	/// to 25.
	/// </summary>
	public EnemyConfig( int unit1_1 , int unit1_2 , int unit1_3 , int unit1_4 , int unit1_5 , int unit2_1 , int unit2_2 , int unit2_3 , int unit2_4 , int unit2_5 , int unit3_1 , int unit3_2 , int unit3_3 , int unit3_4 , int unit3_5 , int unit4_1 , int unit4_2 , int unit4_3 , int unit4_4 , int unit4_5 , int unit5_1 , int unit5_2 , int unit5_3 , int unit5_4 , int unit5_5 ){
		this.Unit1_1 = unit1_1;
		this.Unit1_2 = unit1_2;
		this.Unit1_3 = unit1_3;
		this.Unit1_4 = unit1_4;
		this.Unit1_5 = unit1_5;
		this.Unit2_1 = unit2_1;
		this.Unit2_2 = unit2_2;
		this.Unit2_3 = unit2_3;
		this.Unit2_4 = unit2_4;
		this.Unit2_5 = unit2_5;
		this.Unit3_1 = unit3_1;
		this.Unit3_2 = unit3_2;
		this.Unit3_3 = unit3_3;
		this.Unit3_4 = unit3_4;
		this.Unit3_5 = unit3_5;
		this.Unit4_1 = unit4_1;
		this.Unit4_2 = unit4_2;
		this.Unit4_3 = unit4_3;
		this.Unit4_4 = unit4_4;
		this.Unit4_5 = unit4_5;
		this.Unit5_1 = unit5_1;
		this.Unit5_2 = unit5_2;
		this.Unit5_3 = unit5_3;
		this.Unit5_4 = unit5_4;
		this.Unit5_5 = unit5_5;
	}
}
