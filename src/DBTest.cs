/*
 * Exercises DBManager.dbInstance on a studentinfo table. It creates the table, inserts rows,
 * deletes, updates, then queries and logs the results. The insert and later steps assume the table
 * already exists.
 */
using UnityEngine;

public class DBTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// 建表
    /// </summary>

    public void CreatTable()
    {
        DBManager.dbInstance.CreateTable<studentinfo>();
    }
    //增加数据
    public void InsertValues()
    {
       // Runs for i = 1 through 9, inserting nine rows named "xj1" to "xj9". Even ids get the
       // first gender string and odd ids the second.
       for(int i=1;i<10;i++)
        {
            string gender = i % 2 == 0 ? "男" : "女";
            studentinfo info = new studentinfo(i,"xj" + i.ToString(),"222",gender,"2020-9-18");
            DBManager.dbInstance.Insert<studentinfo>(info);
        }
    }
    //删除数据
    public void DeleteValues()
    {
        DBManager.dbInstance.DeleteValues("studentinfo",new string[] {"name","xj1" });
    }
    //更新数据

    public void UpdateValues()
    {
        DBManager.dbInstance.UpdataData("studentinfo",new string[] {"name","yyy" },new string[] {"name","wxy" });
    }

    public void GetDataTable()
    {
        var list = DBManager.dbInstance.GetDataBySqlQuery("studentinfo",new string[] {"name"});
        foreach(string data in list)
        {
            Debug.Log(data);
        }
    }
}
