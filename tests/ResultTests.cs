/*
 * Checks that Result<JSONTableNew> reads the service's lower-case JSON keys, both for a table
 * answer and for an error answer that carries only status and message.
 */
using Newtonsoft.Json;
using Xunit;

namespace Common.Tests
{
    public class ResultTests
    {
        [Fact]
        public void TableAnswerIsRead()
        {
            // One column and two single-value rows of different types, a number and a string,
            // since row cells are untyped.
            string json = "{\"status\":\"success\",\"message\":\"ok\",\"data\":{"
                + "\"columns\":[{\"idx\":1,\"name\":\"ID\",\"dbType\":\"Int32\",\"sqlType\":\"int\",\"displaySize\":11,\"precision\":10,\"scale\":2}],"
                + "\"rows\":[[1],[\"b\"]]}}";

            Result<JSONTableNew> result = JsonConvert.DeserializeObject<Result<JSONTableNew>>(json);

            Assert.Equal("success", result.Status);
            Assert.Equal("ok", result.Message);
            ColumnMetaNew column = Assert.Single(result.Data.Columns);
            Assert.Equal(1, column.Idx);
            Assert.Equal("ID", column.Name);
            Assert.Equal("Int32", column.DBType);
            Assert.Equal("int", column.SQLType);
            Assert.Equal(11, column.DisplaySize);
            Assert.Equal(10, column.Precision);
            Assert.Equal(2, column.Scale);
            Assert.Equal(2, result.Data.Rows.Length);
            // Json.NET reads an untyped integer as long, so the expected value must be 1L; a plain
            // 1 would box as int and not compare equal.
            Assert.Equal(1L, result.Data.Rows[0][0]);
            Assert.Equal("b", result.Data.Rows[1][0]);
        }

        [Fact]
        public void ErrorAnswerHasNoData()
        {
            Result<JSONTableNew> result = JsonConvert.DeserializeObject<Result<JSONTableNew>>("{\"status\":\"error\",\"message\":\"Token失效\"}");

            Assert.Equal("error", result.Status);
            Assert.Equal("Token失效", result.Message);
            // With no data key present, Data keeps its default of null.
            Assert.Null(result.Data);
        }
    }
}
