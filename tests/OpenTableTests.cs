using System;
using BELNOTEC.Data.SQL.AdoNet;
using Xunit;

public class OpenTableTests
{
    [Fact]
    public void ActiveWithoutConnectionStringOrTableNameRaises()
    {
        var table = new TKASQLAdoNet(null);
        Assert.Equal("ConnectionString property not set!", Assert.Throws<Exception>(() => table.Active = true).Message);
        table.ConnectionString = "Data Source=127.0.0.1";
        Assert.Equal("TableName property not set!", Assert.Throws<Exception>(() => table.Active = true).Message);
        Assert.False(table.Active);
    }
}
