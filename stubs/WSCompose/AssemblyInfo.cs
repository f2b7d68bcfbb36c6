// Stand-in for the Interop.WSCompose interop assembly (the type library import of the compositor engine): its canonical
// interface copies live in the Interop_*.cs files, which the type-identified copies in Taldetix.Fcs.Base resolve to.
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("WSCompose")]
[assembly: Guid("801656BE-984B-43FB-98C5-D8FF81737581")]
