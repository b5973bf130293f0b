/*
 * A plain container of five string fields, with no behaviour of its own.
 */
using UnityEngine;

public class Data
{
	//统计数据上传专用类
	public string id;
	public string state;
	public string timeInterval;
	public string totalClickTime;
	public string act;

}
