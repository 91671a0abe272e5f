// Stand-in for the red-envelope SDK's reply payload types named by src/HBSDK.cs (src reads no member of them).
public class beansAdd { }
public class redpacket_got { }
public class withdraw { }
public class withdraw_record { }
public class wxbind { }
public class General { }
