/*
 * Declares one summary class per serial model, each passing its COMParameters to Base. Base gives
 * Sheet a null state, so these summaries show no device-state row and their stop button stays
 * enabled.
 */
using LanroVel.Models;

namespace LanroVel.Forms.Summary.COM
{
    // The summary of each model: the Base shows what the model's parameters offer.
    public class Ec4A : Base { public Ec4A(COMParameters p) : base(p) { } }
    public class Ec4C : Base { public Ec4C(COMParameters p) : base(p) { } }
    public class Gsp6 : Base { public Gsp6(COMParameters p) : base(p) { } }
    public class Gsp8 : Base { public Gsp8(COMParameters p) : base(p) { } }
    /// <summary>
    /// RC61S and Rc61 are separate classes with identical bodies; the case of a name changes
    /// nothing the summary shows.
    /// </summary>
    public class RC61S : Base { public RC61S(COMParameters p) : base(p) { } }
    public class Rc4 : Base { public Rc4(COMParameters p) : base(p) { } }
    public class Rc4HA : Base { public Rc4HA(COMParameters p) : base(p) { } }
    public class Rc4HC : Base { public Rc4HC(COMParameters p) : base(p) { } }
    public class Rc4HD : Base { public Rc4HD(COMParameters p) : base(p) { } }
    public class Rc4HE : Base { public Rc4HE(COMParameters p) : base(p) { } }
    public class Rc5 : Base { public Rc5(COMParameters p) : base(p) { } }
    public class Rc61 : Base { public Rc61(COMParameters p) : base(p) { } }
}
