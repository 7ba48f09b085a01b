using System;
using System.IO;
using System.Reflection;
using WinGAEBConsole;
using Xunit;

namespace WinGAEB.Tests
{
    public class ConsoleTests
    {
        static int RunMain(params string[] args)
        {
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            return (int)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public void UsageIsPrintedForQuestionMark()
        {
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            int rc;
            try { rc = RunMain("-?"); } finally { Console.SetOut(old); }
            Assert.Equal(0, rc);
            Assert.Contains("--reduce8384", output.ToString());
        }
    }
}
