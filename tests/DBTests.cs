/*
 * Runs DBTest's table create, insert, delete, update and read steps in that order, in a fresh run
 * directory. It checks that the lines they print through Debug are exactly the expected list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DBTests
{
    [Fact]
    public void DBTestRunsItsStepsOnSqlite()
    {
        StandIn.Reset();
        // A new GUID per run gives a directory that no earlier run has written to.
        StandIn.RunDirectory = Path.Combine(Path.GetTempPath(), "dbtest-" + Guid.NewGuid().ToString("N"));
        var db = new GameObject("db").AddComponent<DBTest>();
        var logged = new List<string>();
        Action<string> log = s => logged.Add(s);
        Debug.Printed += log;
        try
        {
            db.CreatTable();
            db.InsertValues();
            db.DeleteValues();
            db.UpdateValues();
            db.GetDataTable();
        }
        finally { Debug.Printed -= log; }
        Assert.Equal(new[] { "xj2", "xj3", "xj4", "xj5", "xj6", "xj7", "xj8", "xj9" }, logged);
    }
}
