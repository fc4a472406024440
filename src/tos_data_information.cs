/*
 * Profile edit fields: id, name, birthday string, gender and portrait ints.
 */
using UnityEngine;

public class tos_data_information
{

	public int id;
	public string name;
	public string birthday;
	public int genderType;
	public int headPortrait;

}
