-- The local store: the tables and columns that DataAccessor reads and writes.
create table Database (Id integer primary key autoincrement, ServerId integer not null default 0, Type integer not null default 0, Name text, Birthday boolean not null default 0, BirthdayMessage text, BirthdayOriginator text, BirthdayTime text, BirthdayDay text, SynchronizedDate datetime not null default '0001-01-01 00:00:00', Region boolean not null default 0);
create table DatabaseItem (Id integer primary key autoincrement, Database integer not null, Name text, Surname text, Thirdname text, Phone text, Birthday datetime, Sex integer not null default 0, ModifiedDate datetime, State integer not null default 0, Region text, Operator text);
create table DatabaseExtraField (Id integer primary key autoincrement, Database integer not null, Name text, Type integer not null default 0);
create table DatabaseExtraFieldValue (Id integer primary key autoincrement, ExtraField integer not null, ItemId integer not null, Value text);
create table Settings (Id integer primary key autoincrement, Name text, Value text);
create table SmsTemplate (Id integer primary key autoincrement, Type integer not null default 0, Name text, Content text, Params text);
create table SendTask (Id integer primary key autoincrement, [When] datetime, Type integer not null default 0, Name text, Message text, ServerId integer not null default 0, Originator text);
create table SendItem (Id integer primary key autoincrement, Task integer not null, Phone text, ServerId integer not null default 0, ServerTurn integer not null default 0, State integer not null default 0, Delivery integer not null default 0, Error text, Message text, FinalizedDate datetime);
