-- The program's database; applied when the database file is new.
CREATE TABLE config (
    name TEXT PRIMARY KEY,
    value TEXT NOT NULL
);

-- One row a data set read from a logger; data holds its parameters as JSON.
CREATE TABLE parameters (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    serial_num TEXT NOT NULL,
    model_desc TEXT NOT NULL,
    protocol INTEGER NOT NULL,
    first_time DATETIME,
    last_time DATETIME,
    record_count INTEGER NOT NULL,
    created_at DATETIME NOT NULL,
    data TEXT NOT NULL
);

CREATE TABLE records (
    parameter_id INTEGER NOT NULL REFERENCES parameters(id),
    time DATETIME NOT NULL,
    value1 REAL,
    value2 REAL,
    pause INTEGER NOT NULL,
    mark INTEGER NOT NULL,
    illumination TEXT
);
CREATE INDEX records_parameter ON records(parameter_id);

CREATE TABLE users (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    username TEXT NOT NULL UNIQUE,
    fullname TEXT NOT NULL,
    password TEXT NOT NULL,
    type TEXT NOT NULL,
    permissions TEXT NOT NULL,
    changed_pwd INTEGER NOT NULL,
    pwd_changed_at DATETIME NOT NULL,
    created_at DATETIME NOT NULL
);

CREATE TABLE logs (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    created_at DATETIME NOT NULL,
    username TEXT,
    action TEXT NOT NULL,
    details TEXT,
    parameter_id INTEGER NOT NULL
);

CREATE TABLE signs (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    parameter_id INTEGER NOT NULL,
    idx INTEGER NOT NULL,
    username TEXT NOT NULL,
    fullname TEXT NOT NULL,
    meaning TEXT NOT NULL,
    time DATETIME NOT NULL
);
