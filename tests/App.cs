using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app on a fresh data folder, as the example does, and taps through Host.
/// </summary>
public abstract class App : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "invoice-tests", Guid.NewGuid().ToString());
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected App()
    {
        Console.SetOut(Output);
        Host.Start(Data);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("WEB_HOST", null);
        Directory.Delete(Data, true);
    }

    protected string Saved => Path.Combine(Data, "persistent");
    protected static string Message => MessageBox.Instance.Message.text;
    protected static int Month => new PersianCalendar().GetMonth(DateTime.Now);

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static void NewFactor(string name)
    {
        Do("click PagesController.Open_CanvasCreateFactor", "type CreateFactor.input_CustomerName " + name, "click CreateFactor.Create");
    }

    protected static void AddRow(string title, string amount, string fi, string total)
    {
        Do("click CreateRow.Open_CanvasCreateRow", "type CreateRow.input_Title " + title, "type CreateRow.input_Amount " + amount,
            "type CreateRow.input_Fi " + fi, "type CreateRow.input_Total " + total, "click CreateRow.CreateButton");
    }

    /// <summary>
    /// Invoices numbered from 1, one per name, oldest first, apart in time, as SaveFactor writes them: one row of
    /// 1,000 per number, in this month. Then the app starts again.
    /// </summary>
    protected void SavedFactors(params string[] names)
    {
        for (int i = 1; i <= names.Length; i++)
        {
            var row = new RowDetails { RowCount = 1, Title = "Tea", Amount = "", AmountYeka = "", Fi = "", Total = (i * 1000).ToString() };
            var data = new Factor_Data { Name = names[i - 1], FactorNum = i.ToString(), Date = "1405/01/01", Rows = new List<RowDetails> { row }, PayTotal = (i * 1000).ToString("n0"), Month = Month.ToString() };
            File.WriteAllText(Path.Combine(Saved, i + "大" + data.Name + ".json"), JsonUtility.ToJson(data));
            // The list orders by creation time, which the file system keeps in ticks of a few ms.
            System.Threading.Thread.Sleep(20);
        }
        Host.Start(Data);
    }
}
