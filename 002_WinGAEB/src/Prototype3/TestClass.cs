using System;
using System.Runtime.InteropServices; //for ComVisible attributes (and more)

namespace MelreLin{

	/// <summary>
	/// Hidden from COM, so COM clients reach these methods through the AutoDual class interface of
	/// TestClass instead.
	/// </summary>
	[ComVisible(false)]
	[Guid("9F89A5BA-5827-46cf-B99F-AD044DD9F488")] //old guid, do NOT change!
	//Used as foundation for the client to generated interop (proxy) classes.
	public interface ITestInterface{
		string SayHello();
        int SayNumber();
	}

	/// <summary>
	/// Late-bound COM clients create the object by this ProgId.
	/// </summary>
	[ProgId("MelreLin.TestClass")]
	
	[ComVisible(true)]
	//Must use AutoDual for this example for COM to better support dates and other COM types, but see other options.
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("1CAAB379-FE0A-404C-B1C7-C74D8DE90A14")] //This GUID will be used to identify this class, from any other site or container.
	public class TestClass: ITestInterface{
        [ComVisible(true)]
        public string SayHello(){
            return "Hello World!";
        }

        [ComVisible(true)]
        public int SayNumber(){
            return 42;
        }
	}

}
